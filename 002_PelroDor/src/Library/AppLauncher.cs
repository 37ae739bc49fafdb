/*
 * Starts an external executable for a chosen application and follows it until it exits. LaunchApp
 * builds the path and starts the process, then OnAppLaunched logs a launch event, shows the
 * loading dialogue and raises AppLaunched. Update polls the process each frame. Once it has
 * exited, OnAppClosed logs a quit event, hides the dialogue and raises AppClosed. The isRunning
 * flag makes that closing path run once per launch.
 */
using UnityEngine;
using System.Diagnostics;
using System;
using PelroDor.Services.Telemetry.Events;
using PelroDor.Services.Telemetry;
using IO = System.IO;
using PelroDor.REST.Responses;

namespace PelroDor.Library {
    public class AppLauncher : MonoBehaviour {

        public event EventHandler AppLaunched;
        public event EventHandler AppClosed;

        private Process app;
        private bool isRunning;

        /// <summary>
        /// Looked up through the singleton telemetry service on each use, not cached here.
        /// </summary>
        private static ITelemetry Telemetry => PelroDor.Services.Singleton<TelemetryService>.Instance.Telemetry;
        private ApplicationInfo _currentApplication = new ApplicationInfo();

        /// <summary>
        /// HasExited is only checked while isRunning is set, and clearing the flag first stops the
        /// closed path from firing again on later frames.
        /// </summary>
        private void Update() {
            if (isRunning && app != null && app.HasExited) {
                isRunning = false;
                OnAppClosed();
            }
        }

        public bool LaunchApp(ApplicationInfo appInfo) {
            // For storageLocation "D:\Apps\Chess" and name "Chess" the path is
            // "D:\Apps\Chess\Chess.exe".
            var executablePath = appInfo.storageLocation + '\\' + appInfo.name + ".exe";
            if (!IO.File.Exists(executablePath)) {
                UnityEngine.Debug.Log("File not found at " + executablePath);
                return false;
            }
            // A process that is still running counts as success, so no second copy starts and no
            // launch event is logged.
            if (app != null && !app.HasExited) {
                UnityEngine.Debug.Log("App already running");
                return true;
            }
            // Set only for a launch that goes ahead, so quit events report the running app.
            _currentApplication = appInfo;
            app?.Dispose();
            app = new Process();

            app.StartInfo.FileName = executablePath;
            // The working directory is the executable's own folder, so relative paths inside the
            // app resolve there.
            app.StartInfo.WorkingDirectory = IO.Path.GetDirectoryName(executablePath);
            app.Start();
            isRunning = true;
            OnAppLaunched();
            return true;
        }

        void OnAppClosed() {
            // Uses the app of the last launch that went ahead, the one that has just closed.
            Telemetry.LogEvent(new ApplicationQuitEvent(_currentApplication.id.ToString(), _currentApplication.name, _currentApplication.version));
            HideLoadingScreen();
            AppClosed?.Invoke(this, new EventArgs());
        }

        private void OnAppLaunched() {
            Telemetry.LogEvent(new ApplicationLaunchEvent(_currentApplication.id.ToString(),
                                                          _currentApplication.name, 
                                                          _currentApplication.version));
            ShowLoadingScreen();
            AppLaunched?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Call to show loading screen
        /// </summary>
        private void ShowLoadingScreen() {
            Services.Singleton<Services.UIServices>.Instance.LoadingDialogue.Show("Launching App");

        }

        private void OnApplicationFocus(bool focus) {
            Services.Singleton<Services.UIServices>.Instance.LoadingDialogue.UpdateText("Running External App\nPlease close it to return to PelroDor");
        }

        private void HideLoadingScreen() {
            Services.Singleton<Services.UIServices>.Instance.LoadingDialogue.Hide();
        }

    }

}
