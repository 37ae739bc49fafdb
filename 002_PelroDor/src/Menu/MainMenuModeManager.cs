/*
 * Keeps the main menu's mode buttons usable only while a user is signed in. Start applies the
 * current sign-in state once and subscribes, so each later state change locks or unlocks the
 * inherited ModalButtons.
 */
using PelroDor;
using PelroDor.Accounts;
using PelroDor.Mode;
using PelroDor.UI;
using UnityEngine;
using PelroDor.Services;
using PelroDor.Services.Telemetry;

namespace PelroDor.Menu {

    public class MainMenuModeManager : ModeManager {

        protected override void Start() {
            base.Start();

            // Subscribing before the state is read means a change after this point is still seen.
            Singleton<AccountService>.Instance.Accounts.UserStateChanged += Accounts_UserStateChanged;

            if (Singleton<AccountService>.Instance.Accounts.GetUserState() == UserState.SignedIn) {
                UnLockMenu();
            } else {
                LockMenu();
            }
           
        }

        private void Accounts_UserStateChanged(object sender, UserStateChangedEventArgs e) {
            // Every state other than SignedIn locks the buttons.
            if (e.state == UserState.SignedIn) {
                UnLockMenu();
            } else {
                LockMenu();
            }
        }

        private void LockMenu() {
            foreach (SelectableModeView view in ModalButtons) {
                view.Button.interactable = false;
            }
        }
        private void UnLockMenu() {
            foreach (SelectableModeView view in ModalButtons) {
                view.Button.interactable = true;
            }
        }
    }
}
