/*
 * Keeps the record of installed applications in an id-keyed dictionary that mirrors the XML file
 * <dataPath>/appDB.xml. Awake creates an empty file when none exists and then loads it.
 * AddApplication and DeleteApplication change the dictionary, rewrite the whole file and raise
 * StoredApplicationDatabaseModified. Installed files live in per-id folders under a fixed folder
 * in the user's Documents, which DeleteApplication removes. Thumbnails come from a fixed table of
 * ids and resource paths and are cached after their first load.
 */
using PelroDor.REST.Responses;
using PelroDor.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PelroDor.Applications
{
    /// <summary>
    /// Keeps track of and manages downloaded and installed applications.
    /// </summary>
    public class ApplicationStorage : MonoBehaviour
    {
        public event EventHandler StoredApplicationDatabaseModified;

        private string appDBLocation;
        private string appsRootFolder;
        /// <summary>
        /// The only source for lookups after Awake; the file is read once, and every change is
        /// written back through SaveApplications.
        /// </summary>
        private Dictionary<int, ApplicationInfo> applications;
        /// <summary>
        /// Only successful loads are cached, so an id with no thumbnail is looked up again on every
        /// call.
        /// </summary>
        private Dictionary<int, Sprite> _thumbnailCache = new Dictionary<int, Sprite>();

        private void Awake()
        {
            appDBLocation = Application.dataPath + "/appDB.xml";
            appsRootFolder = string.Format("{0}\\Telbetra", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            applications = new Dictionary<int, ApplicationInfo>();

            if (!File.Exists(appDBLocation)) {
                Debug.Log("App DB Does not Exist");
                // Saving the still-empty dictionary creates a valid empty database, so
                // LoadApplications below can always open the file.
                SaveApplications();
            }
            
            LoadApplications();
        }

        /// <summary>
        /// Gets installation info for an application.
        /// </summary>
        public ApplicationInfo GetApplication(int appID)
        {
            // Returns null for unknown ids; IsUpdateAvailable calls this only after checking that
            // the app is installed.
            if (!IsApplicationInstalled(appID))
            {
                Debug.Log("Tried to get application from storage that doesn't exist");
                return null;
            }

            return applications[appID];
        }

        /// <summary>
        /// Gets all installed applications.
        /// </summary>
        public ApplicationInfo[] GetApplications()
        {
            // Returns a new array, so changing it does not change the stored set, but the
            // ApplicationInfo objects in it are the stored ones.
            ApplicationInfo[] apps = new ApplicationInfo[applications.Count];
            applications.Values.CopyTo(apps, 0);
            return apps;
        }

        /// <summary>
        /// Gets an image representing a pictogram, icon or thumbnail for an application
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public Sprite GetApplicationThumbnail(int appId)
        {
            //Loaded thumbnails are cached in a dictionary of int -> Sprite pairs for constant time lookup

            //If we have already loaded the sprite for the desired app id, return it
            if (_thumbnailCache.ContainsKey(appId))
            {
                return _thumbnailCache[appId];
            }

            Sprite thumbnailImage = null;

            //We don't load every thumbnail path in at once, we load them one at a time (only the requested thumbnail)
            //Load the thumbnail for the app associated with the provided id
            //We store these paths in code (inconsistent data source) so we'll need to update this function when we add new apps 
            switch (appId)
            {
                // Ids without a case, or whose resource can't be found, leave thumbnailImage null
                // and reach the error below.
                case 1:
                    thumbnailImage = Resources.Load<Sprite>("Art/App-Thumbnails/Frontier_v2");
                    break;
                case 2:
                    thumbnailImage = Resources.Load<Sprite>("Art/App-Thumbnails/Atmosphere_New");
                    break;
                case 3:
                    thumbnailImage = Resources.Load<Sprite>("Art/App-Thumbnails/Kinetic-Zero");
                    break;
                case 4:
                    thumbnailImage = Resources.Load<Sprite>("Art/App-Thumbnails/Weltavik");
                    break;
                case 5:
                    thumbnailImage = Resources.Load<Sprite>("Art/App-Thumbnails/Calculator");
                    break;
                case 6:
                    thumbnailImage = Resources.Load<Sprite>("Art/App-Thumbnails/TabletopTools");
                    break;
            }

            if (thumbnailImage == null)
            {
                Debug.LogError("Tried to get thumbnail for application with no stored thumbnail");
                return null;
            }

            _thumbnailCache[appId] = thumbnailImage;

            return thumbnailImage;
        }

        /// <summary>
        /// Checks if a specific application is installed.
        /// </summary>
        public bool IsApplicationInstalled(int appID)
        {
            return applications.ContainsKey(appID);
        }

        /// <summary>
        /// Adds an application to the installed database.
        /// </summary>
        public void AddApplication(ApplicationInfo appInfo)
        {
            // The location is always recomputed from the id, e.g. id 4 gives <Documents>\...\4,
            // replacing whatever the caller's info held. It uses the same root and id pattern that
            // ApplicationInstaller extracts into.
            appInfo.storageLocation = string.Format("{0}\\{1}", appsRootFolder, appInfo.id);

            //Overwrite application data if the application is already installed
            if (IsApplicationInstalled(appInfo.id))
            {
                // The caller's object is stored by reference, so the instance passed in is the one
                // that now carries storageLocation.
                applications[appInfo.id] = appInfo;
            }
            else
            {
                applications.Add(appInfo.id, appInfo);
            }

            // Saves before raising the event, so listeners see a database that is already written
            // to disk.
            SaveApplications();
            OnStoredApplicationDatabaseModified();
        }

        /// <summary>
        /// Deletes an application
        /// </summary>
        public void DeleteApplication(int appID)
        {
            var appDataFolder = string.Format("{0}\\{1}", appsRootFolder, appID);
            // The folder and the record are removed independently, and a missing one is only
            // logged. Deleting an app that was never installed still saves and raises the event;
            // the installer relies on this before every install.
            if (!Directory.Exists(appDataFolder))
            {
                Debug.Log(string.Format("Tried to delete application for which no application data exists: {0}", appDataFolder));
                
            }
            else
            {
                // The recursive delete removes all extracted files, and no exception from it is
                // caught here.
                Directory.Delete(appDataFolder, true);
            }

            if (!IsApplicationInstalled(appID))
            {
                Debug.Log("Tried to remove application for which no record exists in the database");
                
            }
            else
            {
                applications.Remove(appID);
            }

            SaveApplications();
            OnStoredApplicationDatabaseModified();
        }

        private void LoadApplications()
        {
            // The dictionary is passed to the serializer to fill; Awake calls this once, right
            // after creating the dictionary empty.
            using (TextReader database = File.OpenText(appDBLocation))
            {
                XMLSerializer.DeserializeApplications(database, applications);
            }
        }

        private void SaveApplications()
        {
            // File.CreateText truncates any existing file, so each save rewrites the full database
            // from the dictionary.
            using (TextWriter database = File.CreateText(appDBLocation))
            {
                ApplicationInfo[] apps = new ApplicationInfo[applications.Count];
                applications.Values.CopyTo(apps, 0);

                XMLSerializer.SerializeApplications(database, apps);
            }
        }

        private void OnStoredApplicationDatabaseModified()
        {
            if (StoredApplicationDatabaseModified != null)
            {
                StoredApplicationDatabaseModified(this, new EventArgs());
            }
        }
    }
}
