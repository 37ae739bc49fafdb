/*
 * Drives one library tile for an application through a small state machine in AppTileState.
 * SetApplicationID chooses the tile's ApplicationInfo: the stored copy if the application is
 * installed, otherwise the updater's latest info. Every frame, Update recomputes whether the tile
 * is interactable and runs UpdateTileState, which moves the state and fires animator triggers.
 * Presses, tile buttons, and events from the shared downloader, installer and updater also set the
 * state, and each event is filtered by application id. A press on an enabled tile raises Launch
 * and asks the parent's AppLauncher to start the application.
 */
using System;
using PelroDor.Applications;
using PelroDor.REST.Functions;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PelroDor.Library {
    public class ApplicationThumbnailView : ButtonView, IPointerEnterHandler, IPointerExitHandler {
        /// <summary>
        /// Raised before the launch is attempted, so subscribers hear of it even when LaunchApp
        /// then fails.
        /// </summary>
        public event EventHandler<ApplicationLaunchedEventArgs> Launch;

        /// <summary>
        /// Only Enabled, InstallAvailable and UpdateAvailable make the tile pressable, as
        /// IsInteractable shows.
        /// </summary>
        private enum AppTileState {
            Disabled,
            Enabled,
            InstallAvailable,
            UpdateAvailable,
            Installing,
            InstallationOptions,
        }

        /// <summary>
        /// Stays null until SetApplicationID runs. While it is null, UpdateTileState keeps
        /// resetting the tile to Disabled.
        /// </summary>
        public ApplicationInfo ApplicationInfo { get; set; }

        public Image AppImageContainer;
        public Text AppTitle;
        /// <summary>
        /// The Pressed event of each button is routed through ButtonView_Pressed, which dispatches
        /// on the button's GameObject name.
        /// </summary>
        public ButtonView[] Buttons;
        public ButtonView InstallButton;
        public ApplicationActionProgressAnimation InstallationAnimation;

        AppLauncher _launcher;
        AppTileState _currentState;
        Animator _anim;
        Image _img;

        /// <summary>
        /// Looked up once on the parent transform and cached after the first non-null result.
        /// </summary>
        private AppLauncher Launcher {
            get {
                if (_launcher == null) {
                    _launcher = transform.parent.GetComponent<AppLauncher>();
                }
                return _launcher;
            }
        }

        /// <summary>
        /// These static shortcuts read the shared service provider, so every tile subscribes to the
        /// same storage, updater, downloader and installer instances.
        /// </summary>
        static ApplicationStorage Storage {
            get { return Singleton<ApplicationServiceProvider>.Instance.Storage; }
        }

        static ApplicationUpdater Updater {
            get { return Singleton<ApplicationServiceProvider>.Instance.Updater; }
        }

        static ApplicationDownloader Downloader {
            get { return Singleton<ApplicationServiceProvider>.Instance.Downloader; }
        }

        static ApplicationInstaller Installer {
            get { return Singleton<ApplicationServiceProvider>.Instance.Installer; }
        }

        private Animator Animator {
            get {
                if (_anim == null) {
                    _anim = GetComponent<Animator>();
                }

                return _anim;
            }
        }

        protected override void Awake() {
            base.Awake();
            _img = GetComponent<Image>();
        }

        /// <summary>
        /// The handlers subscribed here receive events for all applications and ignore ids other
        /// than this tile's. ResetTile then starts the tile as Disabled.
        /// </summary>
        protected virtual void Start() {
            Updater.UpdatePollFinished += Updater_UpdatePollFinished;

            Downloader.DownloadProgressUpdated += Downloader_DownloadProgressUpdated;
            Downloader.ApplicationFinishedDownloading += Downloader_DownloadFinished;
            Downloader.ApplicationDownloadCancelled += Downloader_DownloadCancelled;

            Installer.InstallationFinished += Installer_InstallationFinished;
            Installer.InstallationProgressUpdated += Installer_InstallationProgressUpdated;

            foreach (ButtonView buttonView in Buttons) {
                buttonView.Pressed += ButtonView_Pressed;
            }

            ResetTile();
        }

        /// <summary>
        /// The install button appears on hover only when an install or update can start. Leaving
        /// the tile hides it in those states and also while installing.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData) {
            if(_currentState == AppTileState.InstallAvailable
                || 
                _currentState == AppTileState.UpdateAvailable) {
                InstallButton.gameObject.SetActive(true);
            }
        }

        public void OnPointerExit(PointerEventData eventData) {
            if (_currentState == AppTileState.InstallAvailable
                ||
                _currentState == AppTileState.UpdateAvailable
                ||
                _currentState == AppTileState.Installing) {
                Debug.Log("Pointer exited!");
                InstallButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Presses in the Disabled, InstallationOptions and Installing states are ignored, so a
        /// download cannot start twice from the tile itself.
        /// </summary>
        protected override void OnPressed() {
            base.OnPressed();

            switch (_currentState) {

                case AppTileState.Disabled:
                case AppTileState.InstallationOptions:
                case AppTileState.Installing:
                    return;
                case AppTileState.Enabled:
                    LaunchApplication();
                    break;
                case AppTileState.InstallAvailable:
                case AppTileState.UpdateAvailable:
                    InstallUpdate();
                    break;
            }
        }

        /// <summary>
        /// The state becomes Installing right after the download is requested. On the next frame,
        /// UpdateTileState shows the downloading animation, or falls back to Enabled if neither the
        /// downloader nor the installer reports this id.
        /// </summary>
        private void InstallUpdate() {
            Downloader.DownloadApplication(ApplicationInfo.id);
            _currentState = AppTileState.Installing;
        }

        void LaunchApplication() {
            Launch?.Invoke(this, new ApplicationLaunchedEventArgs {
                Application = ApplicationInfo
            });

            // A false result from LaunchApp opens a confirmation dialogue. Its answer comes back
            // through ConfirmReinstallApp.
            if (!Launcher.LaunchApp(ApplicationInfo)) {
                string message = "An issue has been detected in " + ApplicationInfo.name + " and it cannot launch.\r\n\r\n" +
                                "Would you like to re-install " + ApplicationInfo.name + "?";

                Singleton<UIServices>.Instance.ConfirmationDialogue.Show(message, ConfirmReinstallApp);
            }
        }

        /// <summary>
        /// A confirmed reinstall after a failed launch downloads the app again, as the tile's own
        /// install does.
        /// </summary>
        void ConfirmReinstallApp(bool isReinstall) {
            if (!isReinstall)
                return;

            InstallUpdate();
        }

        /// <summary>
        /// Runs every frame, so state changes from events and buttons show on screen within one
        /// frame. Animator triggers for the current state are also set again each frame.
        /// </summary>
        private void Update() {
            bool interactable = IsInteractable();
            Button.interactable = interactable;
            _img.raycastTarget = interactable;

            UpdateTileUI();
        }

        private bool IsInteractable() {
            switch (_currentState) {
                case AppTileState.Disabled:
                    return false;
                case AppTileState.Enabled:
                    return true;
                case AppTileState.InstallAvailable:
                    return true;
                case AppTileState.UpdateAvailable:
                    return true;
                case AppTileState.InstallationOptions:
                    return false;
                case AppTileState.Installing:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Nothing changes when storage is unavailable. The stored info counts only if the
        /// application is installed; otherwise the updater's latest info is used, so the tile can
        /// offer an install.
        /// </summary>
        public void SetApplicationID(int id) {
            if (Storage == null)
                return;

            if (!Storage.IsApplicationInstalled(id))
                ApplicationInfo = Updater.GetLatestApplicationInfo(id);
            else {
               ApplicationInfo = Storage.GetApplication(id);
            }
            UpdateTileUI();
        }

        private void ResetTile() {
            DisableTile();
        }

        /// <summary>
        /// Button names that are not listed are ignored.
        /// </summary>
        private void ButtonView_Pressed(object sender, EventArgs e) {
            string buttonName = (sender as ButtonView).name;

            switch (buttonName) {
                case "InstallButton":
                    DownloadButton_Pressed();
                    break;
                case "OptionsButton":
                    OptionsButton_Pressed();
                    break;
                case "ReInstallButton":
                    ReInstallButton_Pressed();
                    break;
                case "DeleteButton":
                    DeleteButton_Pressed();
                    break;
            }
        }

        /// <summary>
        /// Does the same as a tile press in an available state, but through the hover install
        /// button.
        /// </summary>
        private void DownloadButton_Pressed() {
            if (_currentState != AppTileState.InstallAvailable &&
                _currentState != AppTileState.UpdateAvailable) {
                return;
            }

            Downloader.DownloadApplication(ApplicationInfo.id);
            _currentState = AppTileState.Installing;

        }

        /// <summary>
        /// Toggles between Enabled and InstallationOptions and ignores the button in every other
        /// state.
        /// </summary>
        private void OptionsButton_Pressed() {
            if (_currentState == AppTileState.InstallationOptions) {
                _currentState = AppTileState.Enabled;
                Animator.SetTrigger("enable");
            } else if (_currentState == AppTileState.Enabled) {
                _currentState = AppTileState.InstallationOptions;
                Animator.SetTrigger("options");
            }
        }

        /// <summary>
        /// Re-install and delete both work only while the options panel is showing.
        /// </summary>
        private void ReInstallButton_Pressed() {
            if (_currentState != AppTileState.InstallationOptions)
                return;

            Downloader.DownloadApplication(ApplicationInfo.id);
            _currentState = AppTileState.Installing;
        }

        /// <summary>
        /// After a delete the tile is set to InstallAvailable. The next UpdateTileState turns that
        /// into UpdateAvailable.
        /// </summary>
        private void DeleteButton_Pressed() {
            if (_currentState != AppTileState.InstallationOptions)
                return;

            Storage.DeleteApplication(ApplicationInfo.id);
            _currentState = AppTileState.InstallAvailable;
        }

        private void Updater_UpdatePollFinished(object sender, EventArgs e) {
            CheckForAppUpdates();
        }

        /// <summary>
        /// Progress is floored to a whole number, so 42.7 is shown as 42.
        /// </summary>
        private void Downloader_DownloadProgressUpdated(object sender, ApplicationDownloadingEventArgs e) {
            if (ApplicationInfo == null || e.AppID != ApplicationInfo.id)
                return;

            InstallationAnimation.SetProgress(Mathf.FloorToInt(e.progress));
        }

        /// <summary>
        /// The download has ended, but the state stays Installing. The animation switches to the
        /// installation phase and its progress restarts at 0.
        /// </summary>
        private void Downloader_DownloadFinished(object sender, ApplicationDownloadedEventArgs e) {
            if (ApplicationInfo == null || e.AppInfo.id != ApplicationInfo.id)
                return;

            InstallationAnimation.SetActionType(ApplicationActionType.Installing);
            InstallationAnimation.SetProgress(0);
            _currentState = AppTileState.Installing;
        }

        /// <summary>
        /// A cancelled download returns the tile to InstallAvailable, which lets the install start
        /// again.
        /// </summary>
        private void Downloader_DownloadCancelled(object sender, ApplicationDownloadCancelledEventArgs e) {
            if (ApplicationInfo == null || e.AppInfo.id != ApplicationInfo.id)
                return;

            _currentState = AppTileState.InstallAvailable;
        }

        private void Installer_InstallationProgressUpdated(object sender, InstallationProgressUpdatedEventArgs e) {
            if (ApplicationInfo == null || e.AppID != ApplicationInfo.id)
                return;

            InstallationAnimation.SetProgress(Mathf.FloorToInt(e.progress));
        }

        /// <summary>
        /// Finishing an install moves any tile that is not Disabled back to Enabled.
        /// </summary>
        private void Installer_InstallationFinished(object sender, InstallationFinishedEventArgs e) {
            if (_currentState == AppTileState.Disabled || e.AppID != ApplicationInfo.id)
                return;

            _currentState = AppTileState.Enabled;
        }

        /// <summary>
        /// Disabled tiles skip the check. When an update exists, UpdateTileState runs at once
        /// instead of waiting for the next frame.
        /// </summary>
        private void CheckForAppUpdates() {
            if (_currentState == AppTileState.Disabled)
                return;

            if (Updater.IsUpdateAvailable(ApplicationInfo.id)) {
                Debug.Log("Update is available for app: " + ApplicationInfo.name);
                UpdateTileState();
            } else {
                Debug.Log("Latest version of application is already installed: " + ApplicationInfo.name);
            }
        }

        private void DisableTile() {
            Animator.SetTrigger("disable");
            _currentState = AppTileState.Disabled;
        }

        private void EnableTile() {
            Animator.SetTrigger("enable");
            _currentState = AppTileState.Enabled;
        }

        /// <summary>
        /// The state is updated before the null check, so a tile with no ApplicationInfo is still
        /// reset. Its title and thumbnail are left unchanged.
        /// </summary>
        private void UpdateTileUI() {
            UpdateTileState();

            if (ApplicationInfo == null) {
                return;
            }

            AppTitle.text = ApplicationInfo.name;

            SetThumbnail(Storage.GetApplicationThumbnail(ApplicationInfo.id));
        }

        /// <summary>
        /// The transitions are as follows. Disabled becomes Enabled once info is set. Enabled
        /// becomes Installing when the application is downloading or installing, and
        /// UpdateAvailable when an update exists. Installing becomes Enabled when neither activity
        /// is reported. InstallAvailable and UpdateAvailable both settle as UpdateAvailable. For
        /// example, a tile that was just deleted reaches InstallAvailable, and one frame later it
        /// shows the "update_available" trigger.
        /// </summary>
        private void UpdateTileState() {
            if (ApplicationInfo == null) {
                ResetTile();
                return;
            }

            if(_currentState == AppTileState.Disabled) {
                if (ApplicationInfo != null)
                    _currentState = AppTileState.Enabled;
            } else if(_currentState == AppTileState.Enabled) {
                if (Downloader.IsDownloading(ApplicationInfo.id) ||
                    Installer.IsInstalling(ApplicationInfo.id)) {
                    _currentState = AppTileState.Installing;
                } else if (Updater.IsUpdateAvailable(ApplicationInfo.id)) {
                    _currentState = AppTileState.UpdateAvailable;
                } else {
                    Animator.SetTrigger("enable");
                }
            } else if(_currentState == AppTileState.Installing) {
                // The install button is hidden while installing, so it cannot start a second
                // download.
                InstallButton.gameObject.SetActive(false);
                Animator.SetTrigger("installing");
                if (Downloader.IsDownloading(ApplicationInfo.id)) {
                    InstallationAnimation.SetActionType(ApplicationActionType.Downloading);
                } else if (Installer.IsInstalling(ApplicationInfo.id)) {
                    InstallationAnimation.SetActionType(ApplicationActionType.Installing);
                }else {
                    _currentState = AppTileState.Enabled;
                }
            } else if(_currentState == AppTileState.InstallationOptions) {
                Animator.SetTrigger("options");
            }else if(_currentState == AppTileState.UpdateAvailable || _currentState == AppTileState.InstallAvailable) {
                _currentState = AppTileState.UpdateAvailable;
                Animator.SetTrigger("update_available"); 
            }
        }

        private void SetThumbnail(Sprite sprite) {
            AppImageContainer.sprite = sprite;
        }
    }

    /// <summary>
    /// Carries the ApplicationInfo of the tile that raised Launch.
    /// </summary>
    public class ApplicationLaunchedEventArgs : EventArgs {
        public ApplicationInfo Application { get; set; }
    }
}
