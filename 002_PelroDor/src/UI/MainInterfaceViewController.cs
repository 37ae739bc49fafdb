/*
 * Ties the main interface to the mode manager and the hub updater. A mode change shows each child
 * ModalViewController whose Mode matches and hides the rest. A found update opens the shared
 * notification dialogue with the version and URL. The sign-out button signs the account out.
 */
using System;
using PelroDor.Services;
using PelroDor.Update;
using UnityEngine;

namespace PelroDor.UI
{
    /// <summary>
    /// The main interface (tagged MainInterface): shows the view of the mode the mode menu selects,
    /// opens the login view, signs out, and tells of a newer hub.
    /// </summary>
    public class MainInterfaceViewController : ViewController
    {
        [SerializeField] private ModeManager modeManager;
        [SerializeField] private ViewController loginView;
        [SerializeField] private Updater hubUpdater;

        protected override void Start()
        {
            base.Start();
            // Both subscriptions are made in Start, after base.Start, so a mode change or update
            // raised before this point is not seen here.
            modeManager.ModeChanged += ModeManager_ModeChanged;
            hubUpdater.UpdateFound += HubUpdater_UpdateFound;
        }

        public void ShowLoginInterface()
        {
            loginView.Show();
        }

        public void AnimateShowNewInterface()
        {
            GetComponent<Animator>().SetTrigger("show");
        }

        protected override void OnButtonPressed(object sender, EventArgs e)
        {
            if ((sender as ButtonView).name == "SignOutButton")
            {
                Singleton<AccountService>.Instance.Accounts.SignOut();
            }
        }

        private void ModeManager_ModeChanged(object sender, ModeChangedEventArgs e)
        {
            // Passing true includes inactive children, because hidden views must be found in order
            // to show them again.
            foreach (ModalViewController view in GetComponentsInChildren<ModalViewController>(true))
            {
                if (view.Mode == e.mode)
                {
                    view.Show();
                }
                else
                {
                    view.Hide();
                }
            }
        }

        private void HubUpdater_UpdateFound(object sender, UpdateFoundEventArgs e)
        {
            Singleton<UIServices>.Instance.NotificationDialogue.Show(
                string.Format("A new version of PelroDor is available: {0}\n\n{1}", e.Version, e.URL));
        }
    }
}
