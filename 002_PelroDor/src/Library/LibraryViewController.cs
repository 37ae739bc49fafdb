/*
 * Runs the library screen. It switches between the signed-in and signed-out layouts and fills up
 * to six application tiles with ids from local storage and the updater. The tiles are refreshed on
 * Show, on sign-in, after storage changes and after each update poll. Launching an application
 * from any tile locks the gaze pointer.
 */
using System;
using System.Linq;
using PelroDor.Accounts;
using PelroDor.Applications;
using PelroDor.REST.Functions;
using PelroDor.Services;
using PelroDor.UI;
using UnityEngine;
using Object = UnityEngine.Object;
using GazePointer = Telbetra.Input.GazePointer;
using PelroDor.REST.Responses;

namespace PelroDor.Library {

    public class LibraryViewController : ModalViewController {

        public MainInterfaceViewController MainInterface;
        public GameObject SignedOutUI;
        public GameObject SignedInUI;
        public ApplicationThumbnailView[] AppTiles;

        [SerializeField] GameObject userContainer;

        /// <summary>
        /// These properties read the service singletons on each access instead of caching them.
        /// </summary>
        private AccountManagement accounts {
            get { return Singleton<AccountService>.Instance.Accounts; }
        }

        private ApplicationStorage storage {
            get { return Singleton<ApplicationServiceProvider>.Instance.Storage; }
        }

        private ApplicationUpdater updater {
            get { return Singleton<ApplicationServiceProvider>.Instance.Updater; }
        }

        private GazePointer _gazePointer;


        /// <summary>
        /// The subscriptions are made before the first tile fill and UI update, and the base Start
        /// runs last.
        /// </summary>
        protected override void Start() {
            _gazePointer = GameObject.FindObjectOfType<GazePointer>();
            updater.UpdatePollFinished += Updater_UpdatePollFinished;
            storage.StoredApplicationDatabaseModified += Storage_StoredApplicationDatabaseModified;
            accounts.UserStateChanged += OnUserStateChanged;
            RegisterViewEvents();
            UpdateAppTiles();
            UpdateUIState();
            base.Start();
        }

        private void RegisterViewEvents() {
            foreach(ApplicationThumbnailView tileView in AppTiles) {
                tileView.Launch += OnLaunchApplication;
            }
        }

        /// <summary>
        /// The pointer is locked when any tile raises Launch, before the launch result is known.
        /// Nothing here unlocks it.
        /// </summary>
        void OnLaunchApplication(object sender, ApplicationLaunchedEventArgs e) {
            _gazePointer.IsLocked = true;
        }

        /// <summary>
        /// The layout follows every change of user state, but the tiles are refreshed only on
        /// sign-in.
        /// </summary>
        void OnUserStateChanged(object sender, UserStateChangedEventArgs e) {
            UpdateUIState();

            if(e.state == UserState.SignedIn) {
                UpdateAppTiles();
            }
        }

        public override void Show() {
            base.Show();
            UpdateAppTiles();
        }

        protected override void OnButtonPressed(object sender, EventArgs e) {
            string buttonName = (sender as ButtonView).name;

            if(buttonName == "SignUpButton") {
                MainInterface.ShowLoginInterface();
            }
        }

        private void UpdateAppTiles() {
            var localApps = storage.GetApplications();
            var updateApps = updater.GetApplications();

            // Ids from both sources are merged, sorted and made unique. For example, local apps 3
            // and 1 plus updater apps 1 and 7 give 1, 3, 7.
            int[] ids = (from app in localApps.Concat(updateApps) orderby app.id select app.id).Distinct().ToArray();

            // At most six tiles receive an id. Tiles past the number of ids are not touched and
            // keep their earlier contents.
            for(int i = 0; i < Math.Min(ids.Length, 6); i++) {
                AppTiles[i].SetApplicationID(ids[i]);
            }
        }

        private void Storage_StoredApplicationDatabaseModified(object sender, EventArgs e) {
            UpdateAppTiles();
        }

        private void Updater_UpdatePollFinished(object sender, EventArgs e) {
            UpdateAppTiles();
        }

        /// <summary>
        /// AnimateShowNewInterface runs after every layout change, including the first one in
        /// Start.
        /// </summary>
        private void UpdateUIState() {
            if (accounts.GetUserState() == UserState.SignedIn)
                ShowSignedInUI();
            else
                ShowSignedOutUI();

            MainInterface.AnimateShowNewInterface();
        }

        private void ShowSignedOutUI() {
            SignedOutUI.SetActive(true);
            SignedInUI.SetActive(false);
            userContainer.SetActive(false);
        }

        private void ShowSignedInUI() {
            SignedOutUI.SetActive(false);
            SignedInUI.SetActive(true);
            userContainer.SetActive(true);
        }
    }
}
