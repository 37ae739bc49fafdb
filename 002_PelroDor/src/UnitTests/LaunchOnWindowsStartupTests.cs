/*
 * Checks that LaunchOnWindowsStartupConfigurator can turn launch at Windows sign-in on and off.
 * Startup counts as on when the current user's Run key holds a value equal to
 * Installer.GetExecutablePath(). The two Startup-folder shortcuts are treated as the older
 * mechanism, which must be gone in both states.
 */
using System;
using System.IO;
using System.Collections;
using NUnit.Framework;
using UnityEngine;
using Microsoft.Win32;
using PelroDor.Installation;
using UnityEngine.TestTools;

namespace PelroDor.UnitTests
{
    public class LaunchOnWindowsStartupTests
    {
        const string appAutoLaunchRegistryValueName = "PelroDor";

        [UnityTest]
        public IEnumerator CanConfigure()
        {
            Assert.IsTrue(TestCanApplyAutoStartup(), "Failed to turn on auto startup");
            Assert.IsTrue(TestCanDisableAutoStartup(), "Failed to turn off auto startup");

            yield return null;
        }

        bool TestCanDisableAutoStartup()
        {
            var configurator = new LaunchOnWindowsStartupConfigurator();
            // Turned on first so that disabling is tested against an existing entry, not a system
            // that was already clean.
            configurator.ApplyConfiguration(true);
            configurator.ApplyConfiguration(false);

            return LegacyAutoStartupExists() == false && AutoStartupExists() == false;
        }

        bool LegacyAutoStartupExists()
        {
            string shortcutPath = string.Format(@"{0}\Microsoft\Windows\Start Menu\Programs\Startup\PelroDor.lnk",
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Trim());

            string legacyShortcutPath = string.Format(@"{0}\Microsoft\Windows\Start Menu\Programs\Startup\Hub.lnk",
                System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Trim());

            return File.Exists(shortcutPath) || File.Exists(legacyShortcutPath);
        }

        bool AutoStartupExists()
        {
            const string runKey = @"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";
            const bool writable = false;

            RegistryKey registry = Registry.CurrentUser.OpenSubKey(runKey, writable);
            string data = registry.GetValue(appAutoLaunchRegistryValueName) as string;
            registry.Close();

            // True only when the value exists and matches the current executable path exactly; a
            // value pointing elsewhere counts as absent.
            return !(data == null || data != Installer.GetExecutablePath());
        }

        bool TestCanApplyAutoStartup()
        {
            var configurator = new LaunchOnWindowsStartupConfigurator();
            // Turned off first so the check proves that the apply created the entry.
            configurator.ApplyConfiguration(false);
            configurator.ApplyConfiguration(true);

            // These asserts fail with specific messages before the combined result is returned.
            Assert.IsTrue(AutoStartupExists(), "Auto startup does not exist");
            Assert.IsFalse(LegacyAutoStartupExists(), "Legacy startup still exists");

            return AutoStartupExists() && LegacyAutoStartupExists() == false;
        }
    }
}
