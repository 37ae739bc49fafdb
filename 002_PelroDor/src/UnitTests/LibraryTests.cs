/*
 * Checks the application library behind the signed-in tiles: which applications appear, install by
 * download and unpack, launch and return, reinstall, delete, and a corrupt or missing package. A
 * tile's path ends in its application ID, tile 1 being TestApp and tile 2 MissingApp. A tile's
 * state is read from the last trigger its Animator received. StartHubWithTestAppInstalled is the
 * shared setup that leaves TestApp installed.
 */
using System;
using System.Collections;
using System.IO;
using NUnit.Framework;
using PelroDor.Services;
using UnityEngine;
using UnityEngine.TestTools;

namespace PelroDor.UnitTests
{
    public class LibraryTests : HubTest
    {
        private const string TilePath = "MainInterface/Library/SignedIn/AppLauncher/Tile";

        /// <summary>
        /// The executable is expected in a folder for application 1 under the user's documents
        /// folder.
        /// </summary>
        private static string InstalledExecutable =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Telbetra", "1", "TestApp.exe");

        /// <summary>
        /// Installed needs both the storage record and an interactable tile, so it holds only once
        /// storage and interface agree.
        /// </summary>
        private static bool Installed(int id) =>
            Singleton<ApplicationServiceProvider>.Instance.Storage.IsApplicationInstalled(id) && Interactable(TilePath + id);

        private static Animator TileAnimator(int id) => GameObject.Find(TilePath + id).GetComponent<Animator>();

        private IEnumerator StartHubWithTestAppInstalled()
        {
            StartHub(TestEnvironment.TestAccount);
            yield return Until(() => TileAnimator(1).LastTrigger == "update_available");
            Do("click " + TilePath + "1");
            yield return Until(() => Installed(1));
        }

        [UnityTest]
        public IEnumerator TilesListLicensedApplicationsOnly()
        {
            // A new account with no licence is created, so the check can see that licensing hides
            // every application.
            Assert.IsNotEmpty(TestEnvironment.Post("SignUp", "{\"Email\":\"unlicensed@example.com\",\"Password\":\"pw\"}"));
            StartHub("unlicensed@example.com");
            bool polled = false;
            Singleton<ApplicationServiceProvider>.Instance.Updater.UpdatePollFinished += (s, e) => polled = true;
            yield return Until(() => polled);
            Assert.IsEmpty(Singleton<ApplicationServiceProvider>.Instance.Updater.GetApplications());
            Assert.AreEqual("", TextAt(TilePath + "1/Title"));
            Assert.AreEqual("disable", TileAnimator(1).LastTrigger);

            // The second half restarts on a new data folder with the test account, whose licences
            // include TestApp and MissingApp.
            PlayerLoop.Clear();
            UseNewDataFolder();
            StartHub(TestEnvironment.TestAccount);
            yield return Until(() => TextAt(TilePath + "2/Title") == "MissingApp");
            Assert.AreEqual("TestApp", TextAt(TilePath + "1/Title"));
        }

        [UnityTest, Timeout(120000)]
        public IEnumerator InstallLaunchAndReturnFromAnApplication()
        {
            StartHub(TestEnvironment.TestAccount);
            yield return Until(() => TileAnimator(1).LastTrigger == "update_available");
            Do("hover " + TilePath + "1");
            Assert.IsTrue(Shown(TilePath + "1/InstallButton"));
            // The download location is held open with FileShare.None, which blocks the write, so
            // the download is still running a second later. Once the stream is disposed, the
            // download can finish.
            string package = Path.Combine(Directory.CreateDirectory(Path.Combine(Application.dataPath, "Downloads", "1")).FullName, "app.zip");
            using (new FileStream(package, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Do("click " + TilePath + "1/InstallButton");
                yield return new WaitForSecondsRealtime(1);
                Assert.IsTrue(Singleton<ApplicationServiceProvider>.Instance.Downloader.IsDownloading(1));
            }
            yield return Until(() => Installed(1));
            StringAssert.Contains("<name>TestApp</name>", File.ReadAllText(Path.Combine(Application.dataPath, "appDB.xml")));
            Assert.IsTrue(File.Exists(Path.Combine(Application.dataPath, "Downloads", "1", "app.zip")));
            Assert.IsTrue(File.Exists(InstalledExecutable));
            // After the install these labels are expected to keep the last action, INSTALLING, and
            // a percentage.
            Assert.AreEqual("INSTALLING", TextAt(TilePath + "1/Progress/Action"));
            StringAssert.EndsWith("%", TextAt(TilePath + "1/Progress/Percent"));

            Do("click " + TilePath + "1");
            Assert.AreEqual("Launching App", TextAt("Dialogues/Loading/Message"));
            // After focus is lost, the loading text is expected to change to the running-app
            // message. It should close by itself once the app has quit, which the log records.
            Do("focus off");
            Assert.AreEqual("Running External App\nPlease close it to return to PelroDor", TextAt("Dialogues/Loading/Message"));
            yield return Until(() => !Shown("Dialogues/Loading"));
            StringAssert.Contains("Telemetry: Application Quit", File.ReadAllText(Path.Combine(Application.dataPath, "log.txt")));
        }

        [UnityTest]
        public IEnumerator OptionsReinstallAndDelete()
        {
            yield return StartHubWithTestAppInstalled();

            Do("click " + TilePath + "1/OptionsButton");
            yield return null;
            Assert.AreEqual("options", TileAnimator(1).LastTrigger);
            // The executable is deleted first, so the wait can tell a real reinstall from the
            // earlier install.
            File.Delete(InstalledExecutable);
            Do("click " + TilePath + "1/ReInstallButton");
            yield return Until(() => Installed(1) && File.Exists(InstalledExecutable));

            Do("click " + TilePath + "1/OptionsButton", "click " + TilePath + "1/DeleteButton");
            // Delete is expected to act at once, with no confirmation and no frame, and then the
            // tile returns to update_available.
            Assert.IsFalse(Singleton<ApplicationServiceProvider>.Instance.Storage.IsApplicationInstalled(1));
            Assert.IsFalse(File.Exists(InstalledExecutable));
            yield return Until(() => TileAnimator(1).LastTrigger == "update_available");
        }

        [UnityTest]
        public IEnumerator MissingExecutableAsksToReinstall()
        {
            yield return StartHubWithTestAppInstalled();
            // With the storage record present but the executable gone, a click is expected to ask
            // to reinstall instead of launching.
            File.Delete(InstalledExecutable);

            Do("click " + TilePath + "1");
            StringAssert.Contains("Would you like to re-install TestApp?", TextAt("Dialogues/Confirmation/Message"));
            Do("click Dialogues/Confirmation/YesButton");
            Assert.IsFalse(Shown("Dialogues/Confirmation"));
            yield return Until(() => File.Exists(InstalledExecutable) && Installed(1));
        }

        [UnityTest]
        public IEnumerator CorruptPackageIsNotRecordedAsInstalled()
        {
            StartHub(TestEnvironment.TestAccount);
            yield return Until(() => TileAnimator(1).LastTrigger == "update_available");
            var services = Singleton<ApplicationServiceProvider>.Instance;
            // The handler overwrites the finished package with plain text, so the install meets a
            // file that is not a zip.
            services.Downloader.ApplicationFinishedDownloading += (s, e) => File.WriteAllText(e.ApplicationPackageLocation, "not a zip");
            Do("click " + TilePath + "1");
            yield return Until(() => !services.Downloader.IsDownloading(1) && !services.Installer.IsInstalling(1));
            Assert.IsFalse(services.Storage.IsApplicationInstalled(1));
            yield return Until(() => TileAnimator(1).LastTrigger == "update_available");
        }

        [UnityTest]
        public IEnumerator FailedDownloadIsCancelledWithANotice()
        {
            StartHub(TestEnvironment.TestAccount);
            // MissingApp's download is expected to fail, which gives a notice, stops the download
            // and makes the tile usable again.
            yield return Until(() => TileAnimator(2).LastTrigger == "update_available");
            Do("click " + TilePath + "2");
            yield return Until(() => Shown("Dialogues/Notification"));
            StringAssert.StartsWith("Installation of MissingApp failed.", TextAt("Dialogues/Notification/Message"));
            Assert.IsFalse(Singleton<ApplicationServiceProvider>.Instance.Downloader.IsDownloading(2));
            yield return Until(() => Interactable(TilePath + "2"));
        }
    }
}
