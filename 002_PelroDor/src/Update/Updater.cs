/*
 * Polls the release info service every 30 minutes of real time and raises UpdateFound when the
 * reported version is newer than Application.version. A null response schedules an extra check two
 * seconds later, alongside the ongoing loop.
 */
using System;
using System.Collections;
using System.IO;
using PelroDor.REST.Functions;
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using PelroDor.Versioning;
using UnityEngine;

namespace PelroDor.Update
{
    public class Updater : MonoBehaviour
    {
        public event EventHandler<UpdateFoundEventArgs> UpdateFound;

        void Start()
        {
            StartCoroutine(UpdateChecker());
        }

        IEnumerator UpdateChecker()
        {
            while (true)
            {
                CheckForUpdate();
                // A realtime wait, so pausing through timeScale does not delay checks.
                yield return new WaitForSecondsRealtime(1800); //Wait 30 minutes
            }
        }

        void CheckForUpdate()
        {
            Log.LogString("Checking for new Hub version");
            GetHubReleaseInfoREST.Invoke(OnGetHubReleaseInfoResponseReceived);
        }

        void OnGetHubReleaseInfoResponseReceived(object boxedResponse)
        {
            if (boxedResponse == null)
            {
                print("Hub release info is null, checking again in 2 seconds");
                // Invoke finds the method by its name string, so renaming CheckForUpdate stops
                // these retries without a compile error.
                Invoke("CheckForUpdate", 2f);
                return;
            }

            GetHubReleaseInfoResponse response = boxedResponse as GetHubReleaseInfoResponse;
            Log.LogString("Hub release info received");
            if (Versioning.Versioning.IsNewerVersion(Application.version, response.version))
            {
                Log.LogString(String.Format("Newer version detected {0}", response.version));
                OnUpdateFound(new UpdateFoundEventArgs(response.version, response.URL));
            }
            else
            {
                var directory = new FileInfo(Path.GetFullPath("./")).Directory;
                // Even with no newer version, UpdateFound is raised when the current working
                // directory's own name matches this literal. GetFullPath of ./ ends in a
                // separator, so Directory is that folder itself.
                if (directory.Name == "Hub")
                {
                    OnUpdateFound(new UpdateFoundEventArgs(response.version, response.URL));
                }

            }
        }

        private void OnUpdateFound(UpdateFoundEventArgs e)
        {
            UpdateFound?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Carries the reported version and URL from the release info to UpdateFound handlers.
    /// </summary>
    public class UpdateFoundEventArgs : EventArgs
    {
        public string Version;
        public string URL;
        public UpdateFoundEventArgs(string version, string URL)
        {
            this.Version = version;
            this.URL = URL;
        }
    }
}
