/*
 * Shows a one-button message and runs an optional callback when it closes. Show stores the text
 * and callback. Pressing the OK button calls Hide, and Hide hides the view and then runs the
 * callback.
 */
using System;
using PelroDor.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PelroDor.Dialogues.NotificationDialogue {
    public class NotificationDialogue : ViewController, INotificationDialogue {

        [SerializeField] private Text messageTextView;

        /// <summary>
        /// This field is never cleared. The same callback runs on every Hide until the next Show
        /// replaces it, or sets it to null when none is given.
        /// </summary>
        private Action callback;

        protected override void Start() {
            base.Start();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Buttons are told apart by their GameObject name. Presses from any other button are
        /// ignored.
        /// </summary>
        protected override void OnButtonPressed(object sender, EventArgs e) {
            string buttonName = (sender as ButtonView).name;

            if(buttonName == "OKButton"){
                HandleOkay();
            }
        }

        private void HandleOkay() {
            Hide();
        }

        public void Show(string message, Action callback = null) {
            gameObject.SetActive(true);
            messageTextView.text = message;
            this.callback = callback;
        }

        /// <summary>
        /// The base hide runs first, so the view is already closed when the callback runs.
        /// </summary>
        public override void Hide() {
            base.Hide();
            OnCloseDialogue();
        }

        private void OnCloseDialogue() {
            if (callback != null)
                callback();
        }
    }
}
