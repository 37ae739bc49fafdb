/*
 * Keeps an in-memory cache of the latest ApplicationInfo for every app the signed-in user is
 * licensed for. A coroutine started in Start requests the licensed list every 300 real-time
 * seconds, and signing in triggers a request at once. Each request is skipped unless the user is
 * signed in. Responses add or replace cache entries by id and raise UpdatePollFinished, while a
 * null or wrongly typed response schedules a retry two seconds later. IsUpdateAvailable compares
 * this cache with ApplicationStorage.
 */
using PelroDor.Accounts;
using PelroDor.REST.Functions;
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PelroDor.Applications
{
    /// <summary>
    /// Keeps track of the newest applications and versions for all licensed apps.
    /// </summary>
    public class ApplicationUpdater : MonoBehaviour
    {
        public event EventHandler UpdatePollFinished;

        /// <summary>
        /// Entries are only added or replaced, never removed here, so an app that leaves the
        /// licensed list keeps its last info in the cache.
        /// </summary>
        private readonly Dictionary<int, ApplicationInfo> _applicationCache = new Dictionary<int, ApplicationInfo>();
        private ApplicationStorage _storage;
        private AccountManagement _accounts;

        private void Start()
        {
            _accounts = Singleton<AccountService>.Instance.Accounts;
            _storage = Singleton<ApplicationServiceProvider>.Instance.Storage;

            _accounts.UserStateChanged += OnUserStateChanged;

            StartCoroutine(StartPollingForUpdates());
        }

        /// <summary>
        /// Returns info for all known licensed apps, whether or not they are installed.
        /// </summary>
        public ApplicationInfo[] GetApplications()
        {
            ApplicationInfo[] apps = new ApplicationInfo[_applicationCache.Count];
            _applicationCache.Values.CopyTo(apps, 0);
            return apps;
        }

        /// <summary>
        /// Gets the newest app version.  Use this to download new versions of an app as well as check if it's installed.
        /// </summary>
        public ApplicationInfo GetLatestApplicationInfo(int appID)
        {
            // Null until a response has included this id;
            // ApplicationDownloader.DownloadApplication dereferences the result.
            if (!_applicationCache.ContainsKey(appID))
            {
                Debug.Log("Tried to get application from updater cache that doesn't exist");
                return null;
            }

            return _applicationCache[appID];
        }

        /// <summary>
        /// Checks if an update is available, either to install the app or to update the app.
        /// </summary>
        public bool IsUpdateAvailable(int appID)
        {            
            //If we don't have license information, we can't update
            if (!_applicationCache.ContainsKey(appID))
            {
                return false;
            }

            //We have license information, but the application isn't installed yet - it's still an update
            if (!_storage.IsApplicationInstalled(appID))
            {
                return true;
            }

            //Check for updates if the app is installed
            return _storage.GetApplication(appID).IsNewerVersion(_applicationCache[appID].version);
        }

        public void UpdateLicensedSoftware()
        {
            
            Debug.Log("Updating licensed application cache");
            // Every trigger passes through this check: the poll loop, the sign-in handler and the
            // two-second retry. No request is sent while signed out.
            if (_accounts.GetUserState() != UserState.SignedIn)
            {
                Debug.Log("User not yet signed in. Cancelling update.");
                return;
            }
                

            var request = new GetLicensedApplicationsRequest {accessToken = _accounts.GetAccessToken(), username = _accounts.GetUsername()  };
            // The callback receives the response boxed as object, and the handler treats null or
            // any other type as a failed check.
            GetLicensedApplicationsREST.Invoke(request, OnGetLicensedApplicationInfoResponseReceived);
        }

        private IEnumerator StartPollingForUpdates()
        {
            Debug.Log("Started polling for updates");
            while (true)
            {
                UpdateLicensedSoftware();

                //We don't need near real time updates to the current update state given that updates are occasional, so use a long polling frequency
                yield return new WaitForSecondsRealtime(300);
            }
        }

        private void OnGetLicensedApplicationInfoResponseReceived(object boxedResponse)
        {
            if (boxedResponse == null)
            {
                OnFailedToCheckForUpdatedSoftware();
                return;
            }

            var response = boxedResponse as GetLicensedApplicationsResponse;
            if (response == null)
            {
                Debug.LogError("Invalid format of response");
                OnFailedToCheckForUpdatedSoftware();
                return;
            }

            // Merges by id, e.g. a cache holding {1, 2} and a response with {2, 3} leaves 1
            // unchanged, 2 replaced and 3 added.
            foreach (var application in response.applications)
            {
                if (_applicationCache.ContainsKey(application.id))
                {
                    _applicationCache[application.id] = application;
                }
                else
                {
                    _applicationCache.Add(application.id, application);
                }
            }

            OnUpdatePollFinished();
        }

        private void OnFailedToCheckForUpdatedSoftware()
        {
            //Try again to check the current applications after two seconds
            print("Licensed Applications Response is null, checking again in 2 seconds");
            // Invoke finds UpdateLicensedSoftware by its name string, so renaming that method
            // breaks the retry. Each failure schedules another attempt, so retries repeat every
            // two seconds while the user stays signed in and responses keep failing.
            Invoke("UpdateLicensedSoftware", 2);
        }

        private void OnUpdatePollFinished()
        {
            UpdatePollFinished?.Invoke(this, new EventArgs());
        }

        private void OnUserStateChanged(object sender, UserStateChangedEventArgs e)
        {
            // Only a change to SignedIn triggers a request; signing out leaves the cache as it is.
            if (e.state == UserState.SignedIn)
            {
                UpdateLicensedSoftware();
            }
        }
    }
}
