/*
 * Installs downloaded packages by extracting each zip on a worker thread, one at a time. Start
 * subscribes to the downloader, and each finished download queues an Installation. Update runs a
 * two-state machine: when Waiting with work queued, it deletes any existing install and starts
 * extraction into a per-id folder under the user's Documents. While Installing, it forwards
 * progress changes; once the thread ends, it dequeues the item and records it in storage only if
 * extraction succeeded.
 */
using PelroDor.REST.Responses;
using PelroDor.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Ionic.Zip;

namespace PelroDor.Applications
{
    /// <summary>
    /// a class that extracts a zip file to a designated location when an install has been queued.
    /// </summary>
    public class ApplicationInstaller : MonoBehaviour
    {
        public event EventHandler<InstallationFinishedEventArgs> InstallationFinished;
        public event EventHandler<InstallationProgressUpdatedEventArgs> InstallationProgressUpdated;

        private ApplicationDownloader downloader;
        private ApplicationStorage storage;
        private string rootLocation;
        private Thread installThread;
        /// <summary>
        /// The head stays queued while it is being installed, so IsInstalling includes the active
        /// item and Update reads its info by Peek.
        /// </summary>
        private Queue<Installation> installQueue = new Queue<Installation>();

        /// <summary>
        /// Defaults to Waiting, the first enum member, so Update starts watching the queue without
        /// any setup.
        /// </summary>
        private InstallerState currentState;
        /// <summary>
        /// Shared with the worker thread: set false before the thread starts and set true by the
        /// worker only after ExtractAll returns without throwing; Update reads it after the thread
        /// has ended.
        /// </summary>
        bool finishedInstalling;
        /// <summary>
        /// Written by the worker's ExtractProgress handler as a 0 to 100 percentage; lastProgress
        /// holds the last value forwarded, so an event fires only when the value changes.
        /// </summary>
        private float currentProgress;
        private float lastProgress;

        private void Start()
        {
            downloader = Singleton<ApplicationServiceProvider>.Instance.Downloader;
            storage = Singleton<ApplicationServiceProvider>.Instance.Storage;
            rootLocation = string.Format("{0}\\Telbetra",
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            downloader.ApplicationFinishedDownloading += OnApplicationFinishedDownloading;
        }

        void Update()
        {
            switch (currentState)
            {
                case InstallerState.Waiting:
                    if (installQueue.Count > 0)
                    {
                        // The state changes before the thread starts. InstallApplication assigns
                        // installThread within this same call, so the IsAlive check on later
                        // frames never sees null.
                        currentState = InstallerState.Installing;
                        InstallApplication(installQueue.Peek().packageLocation, installQueue.Peek().appInfo);
                    }
                    break;
                case InstallerState.Installing:
                    if (!installThread.IsAlive)
                    {
                        var currentInstall = installQueue.Dequeue();
                        // An extraction that failed is not recorded; the app can be installed again.
                        if (finishedInstalling)
                        {
                            Debug.Log(string.Format("Finished installing {0}", currentInstall.appInfo.name));
                            storage.AddApplication(currentInstall.appInfo);
                            OnInstallationFinished(currentInstall.appInfo.id);
                        }
                        currentState = InstallerState.Waiting;
                    }
                    else
                    {
                        // Progress events fire at most once per frame, and only when the worker
                        // has reported a new value.
                        if (lastProgress != currentProgress)
                        {
                            lastProgress = currentProgress;
                            OnInstallationProgressUpdated(installQueue.Peek().appInfo.id, lastProgress);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Checks if the application is in the queue to be installed
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public bool IsInstalling(int appID)
        {
            foreach (var install in installQueue)
            {
                if (install.appInfo.id == appID)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Called from the downloader's coroutine on the main thread, the same thread that runs
        /// Update and reads the queue.
        /// </summary>
        private void OnApplicationFinishedDownloading(object sender, ApplicationDownloadedEventArgs e)
        {
            var install = new Installation
            {
                appInfo = e.AppInfo,
                packageLocation = e.ApplicationPackageLocation
            };

            installQueue.Enqueue(install);
            Debug.Log("Added new install to queue");
        }

        /// <summary>
        /// Extract zip files, works in dependance of external library.
        /// </summary>
        private void ExtractZipFile(string zipFileLocation, string targetDirectory, int bufferSize = 1024)
        {
            try
            {
                // Runs on the worker thread. Any exception is logged and swallowed, which leaves
                // finishedInstalling false, so Update skips recording the app.
                Directory.CreateDirectory(targetDirectory);
                using (var zipFile = new ZipFile(zipFileLocation))
                {
                    zipFile.ExtractProgress += ZipFile_ExtractProgress;
                    zipFile.ExtractAll(targetDirectory);
                }
                finishedInstalling = true;
            }
            catch(Exception e)
            {
                Log.LogString(e.ToString());
            }
        }

        private void ZipFile_ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            // Guards against division by zero; e.g. 3 of 12 entries extracted gives (3 / 12) * 100
            // = 25.
            if(e.EntriesTotal != 0)
                currentProgress = (float)((double)e.EntriesExtracted / e.EntriesTotal) * 100;
        }

        private void InstallApplication(string packageLocation, ApplicationInfo appInfo)
        {
            // Deleting first removes the old install folder and its database record, so every
            // install starts from an empty folder. If extraction then fails, the app stays
            // uninstalled.
            storage.DeleteApplication(appInfo.id);
            var installLocation = string.Format("{0}\\{1}", rootLocation, appInfo.id);
            finishedInstalling = false;
            // Extraction runs off the main thread so Update keeps ticking, and Update polls
            // IsAlive to learn when it has ended.
            installThread = new Thread(() => ExtractZipFile(packageLocation, installLocation));
            installThread.Start();
        }

        private void OnInstallationProgressUpdated(int appID, float progress)
        {
            if(InstallationProgressUpdated != null)
            {
                InstallationProgressUpdated(this, new InstallationProgressUpdatedEventArgs(appID, progress));
            }
        }
        private void OnInstallationFinished(int appID)
        {
            if (InstallationFinished != null)
            {
                InstallationFinished(this, new InstallationFinishedEventArgs(appID));
            }
        }

        /// <summary>
        /// Waiting means the installer is idle and watching the queue; Installing means a worker
        /// thread is extracting the queue head.
        /// </summary>
        private enum InstallerState
        {
            Waiting,
            Installing
        }
    }

    public class InstallationFinishedEventArgs : EventArgs
    {
        public int AppID;

        public InstallationFinishedEventArgs(int AppID)
        {
            this.AppID = AppID;
        }
    }

    public class InstallationProgressUpdatedEventArgs : EventArgs
    {
        public int AppID;
        public float progress;

        public InstallationProgressUpdatedEventArgs(int AppID, float progress)
        {
            this.AppID = AppID;
            this.progress = progress;
        }
    }
}
