/*
 * Downloads application packages one at a time from a first-in, first-out queue.
 * DownloadApplication looks up the latest info from the updater, logs telemetry and enqueues it. A
 * coroutine started in Start checks every frame and starts Download for the queue head whenever
 * nothing is running. Download streams the URL with WWW, reports progress, gives up after 180
 * seconds without progress, writes the bytes to Downloads/<id>/app.zip and raises
 * ApplicationFinishedDownloading. On failure it shows a notification and raises
 * ApplicationDownloadCancelled.
 */
using PelroDor.REST.Functions;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.Telemetry;
using PelroDor.Services.Telemetry.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PelroDor.Applications
{
    /// <summary>
    /// Downloads remote application data (.zip packages) to a local directory.  
    /// This class is just used for downloads.  Installing happens in a different class.
    /// </summary>
    public class ApplicationDownloader : MonoBehaviour
    {
        public event EventHandler<ApplicationDownloadedEventArgs> ApplicationFinishedDownloading;
        public event EventHandler<ApplicationDownloadingEventArgs> DownloadProgressUpdated;
        public event EventHandler<ApplicationDownloadCancelledEventArgs> ApplicationDownloadCancelled;

        private ApplicationUpdater _updater;
        /// <summary>
        /// True from the first step of Download until it completes or is cancelled; the polling
        /// loop checks it so only one Download coroutine runs at a time.
        /// </summary>
        private bool _isDownloadRunning;
        private string _downloadPath;

        /// <summary>
        /// The item being downloaded stays at the head until Download finishes or fails and only
        /// then is dequeued; everything behind it waits in order.
        /// </summary>
        private readonly Queue<ApplicationInfo> _downloadQueue = new Queue<ApplicationInfo>();
        private ITelemetry _telemetry => Singleton<TelemetryService>.Instance.Telemetry;

        /// <summary>
        /// Checks if the application is in the queue to be downloaded
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public bool IsDownloading(int appID)
        {
            // A linear scan by id, so this is also true for the head item that is currently
            // downloading, not only for waiting ones.
            foreach (ApplicationInfo app in _downloadQueue)
            {
                if (app.id == appID)
                    return true;
            }

            return false;
        }

        private void Start()
        {
            _updater = Singleton<ApplicationServiceProvider>.Instance.Updater;

            //if the directory to store downloaded files doesn't exist, create it
            _downloadPath = Application.dataPath + "/Downloads";
            if (!Directory.Exists(_downloadPath))
            {
                Directory.CreateDirectory(_downloadPath);
            }

            // The polling coroutine never ends on its own; it stops only when this GameObject is
            // deactivated or the component is destroyed.
            StartCoroutine(StartPollingDownloadQueue());
        }

        /// <summary>
        /// Downloads the application specified by appId.
        /// </summary>
        /// <param name="appId"></param>
        public void DownloadApplication(int appId)
        {
            // Precondition: appId must already be in the updater's cache, because a missing id
            // yields null and the telemetry call below dereferences it.
            var app = _updater.GetLatestApplicationInfo(appId);
            _telemetry.LogEvent(new ApplicationDownloadEvent(app.id.ToString(), app.name, app.version));
            AddToQueue(app);
        }

        /// <summary>
        /// Adds the app to the download queue
        /// </summary>
        /// <param name="app"></param>
        private void AddToQueue(ApplicationInfo app)
        {
            //We shouldn't be showing the install button if the app is in the queue
            //That means multiple downloads are happening at the same time
            if (IsInQueue(app))
            {
                // IsInQueue relies on Queue.Contains, that is on ApplicationInfo's equality,
                // rather than comparing ids the way IsDownloading does.
                Debug.Log("Tried to add application to download queue that was already in queue");
                return;
            }

            _downloadQueue.Enqueue(app);
            Debug.Log(string.Format("Added {0} to download queue.", app.name));
        }

        /// <summary>
        /// Coroutine responsible for polling the download queue and starting downloads on waiting applications.
        /// </summary>
        private IEnumerator StartPollingDownloadQueue()
        {
            while (true)
            {
                if (_isDownloadRunning || _downloadQueue.Count == 0)
                {
                    yield return null;
                    continue;
                }

                // Download sets _isDownloadRunning in its first step, which StartCoroutine runs
                // immediately. On the next frame the check above already sees a download running,
                // so no second coroutine starts for the same head.
                StartCoroutine(Download(_downloadQueue.Peek()));
                yield return null;
            }
        }

        /// <summary>
        /// Coroutine responsible for calling the download API function.
        /// </summary>
        private IEnumerator Download(ApplicationInfo appInfo)
        {
            _isDownloadRunning = true;

            Debug.Log(string.Format("Starting download of {0}", appInfo.name));

            // A per-app folder, e.g. id 3 gives <dataPath>/Downloads/3; CreateDirectory does
            // nothing if the folder already exists.
            var appDownloadPath = string.Format("{0}/{1}", _downloadPath, appInfo.id);
            Directory.CreateDirectory(appDownloadPath);

            var www = new WWW(appInfo.url);
            var previousProgress = 0f;
            var timer = 0f;
            const float timeoutLimit = 180f;
            while (!www.isDone)
            {
                // After 180 seconds of stalled progress the download is handled as a network
                // failure, which dequeues the head and ends this coroutine.
                if(timer > timeoutLimit)
                {
                    DownloadFailedNoInternet(appInfo);
                    yield break;
                }

                // The timeout counts time without progress, not total time. The timer adds
                // Time.deltaTime only while progress stays within 1e-6 of the previous frame and
                // resets to 0 on any change, so a slow download that keeps moving never times out.
                if(Math.Abs(previousProgress - www.progress) < 0.000001f)
                {
                    timer += Time.deltaTime;
                }
                else
                {
                    timer = 0f;
                }

                // WWW progress runs from 0 to 1 and is turned into a percentage rounded to two
                // decimals, e.g. 0.123456 becomes 12.35.
                var progress = (float)Math.Round(www.progress*100.0f, 2);
                OnDownloadProgressUpdated(appInfo.id, progress);
                previousProgress = www.progress;
                // Yielding a plain value rather than a yield instruction resumes the coroutine on
                // the next frame.
                yield return www.progress;
            }
            
            yield return www;

            //Check for network errors
            if (www.error != null)
            {
                DownloadFailedNoInternet(appInfo);
                yield break;
            }

            //Writing the bytes of the download result to a file should just always work
            var zipFileLocation = string.Format("{0}/{1}", appDownloadPath, "app.zip");
            var didWriteBytes = false;
            // Only IOException is retried, once per frame and with no limit on the number of
            // attempts.
            while (!didWriteBytes)
            {
                try
                {
                    File.WriteAllBytes(zipFileLocation, www.bytes);
                    didWriteBytes = true;
                }
                catch (IOException e)
                {
                    print(e.Message);
                    print("IOException caught while writing downloaded zip. Retrying...");
                }

                if (!didWriteBytes)
                    yield return null;
            }

            Debug.Log("Download complete.");
            // The event is raised before the head is dequeued and the flag is cleared, so handlers
            // that call IsDownloading for this id still get true.
            OnApplicationFinishedDownloading(appInfo, zipFileLocation);
            _isDownloadRunning = false;
            _downloadQueue.Dequeue();
        }

        /// <summary>
        /// Shared by the stall timeout and the WWW error check, so both kinds of failure show the
        /// same notification before cancelling.
        /// </summary>
        private void DownloadFailedNoInternet(ApplicationInfo appInfo)
        {
            var notification = string.Format("Installation of {0} failed.\n\nInternet is required to install applications in PelroDor.", appInfo.name);
            Singleton<UIServices>.Instance.NotificationDialogue.Show(notification, null);
            Debug.Log(string.Format("Error downloading {0}", appInfo.name));
            CancelDownload(appInfo);
        }

        private void CancelDownload(ApplicationInfo appInfo)
        {
            _isDownloadRunning = false;
            // Dequeuing here removes the failing app because only the queue head is ever
            // downloaded.
            _downloadQueue.Dequeue();
            OnCancelDownload(appInfo);
        }

        private bool IsInQueue(ApplicationInfo info)
        {
            return _downloadQueue.Contains(info);
        }

        private void OnApplicationFinishedDownloading(ApplicationInfo appInfo, string applicationPackageLocation)
        {
            if (ApplicationFinishedDownloading != null) {
                ApplicationFinishedDownloading(this, new ApplicationDownloadedEventArgs(appInfo, applicationPackageLocation));
            }
        }

        private void OnCancelDownload(ApplicationInfo appInfo)
        {
            if (ApplicationDownloadCancelled != null)
            {
                ApplicationDownloadCancelled(this, new ApplicationDownloadCancelledEventArgs(appInfo));
            }
        }

        private void OnDownloadProgressUpdated(int appID, float progress)
        {
            if (DownloadProgressUpdated != null)
            {
                DownloadProgressUpdated(this, new ApplicationDownloadingEventArgs { AppID = appID, progress = progress });
            }
        }
    }

    /// <summary>
    /// Carries the package path to ApplicationInstaller. The error-only constructor leaves AppInfo
    /// and ApplicationPackageLocation null.
    /// </summary>
    public class ApplicationDownloadedEventArgs : EventArgs
    {
        public ApplicationInfo AppInfo;
        public string ApplicationPackageLocation;
        public bool error;

        public ApplicationDownloadedEventArgs(bool error)
        {
            this.error = error;
        }

        public ApplicationDownloadedEventArgs(ApplicationInfo appInfo, string applicationPackageLocation)
        {
            AppInfo = appInfo;
            ApplicationPackageLocation = applicationPackageLocation;
        }
    }

    public class ApplicationDownloadingEventArgs : EventArgs
    {
        public int AppID;
        /// <summary>
        /// A percentage from 0 to 100 with two decimals, as computed in Download.
        /// </summary>
        public float progress;
    }

    public class ApplicationDownloadCancelledEventArgs : EventArgs
    {
        public ApplicationInfo AppInfo;

        public ApplicationDownloadCancelledEventArgs(ApplicationInfo appInfo)
        {
            AppInfo = appInfo;
        }
    }
}
