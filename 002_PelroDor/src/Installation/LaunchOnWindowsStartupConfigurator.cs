using System;
using System.IO;
using Microsoft.Win32;

namespace PelroDor.Installation
{
    /// <summary>
    /// Turns launching the hub when the user signs in to Windows on or off.
    /// </summary>
    public class LaunchOnWindowsStartupConfigurator
    {
        private const string RunKey = @"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";
        private const string ValueName = "PelroDor";
        private static readonly string[] StartupShortcuts = { "PelroDor.lnk", "Hub.lnk" };

        /// <summary>
        /// Sets or removes the hub's value under the user's Run key. The Startup folder shortcuts
        /// of older installs are removed either way, so only the Run value launches the hub.
        /// </summary>
        public void ApplyConfiguration(bool launchOnStartup)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                if (launchOnStartup)
                {
                    key.SetValue(ValueName, Installer.GetExecutablePath());
                }
                else
                {
                    key.DeleteValue(ValueName, false);
                }
            }

            foreach (string shortcut in StartupShortcuts)
            {
                string shortcutPath = string.Format(@"{0}\Microsoft\Windows\Start Menu\Programs\Startup\{1}",
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Trim(), shortcut);
                if (File.Exists(shortcutPath))
                {
                    File.Delete(shortcutPath);
                }
            }
        }
    }
}
