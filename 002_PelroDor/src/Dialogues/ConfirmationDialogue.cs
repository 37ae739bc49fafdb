/*
 * Show activates the dialogue, sets its text and replaces any earlier callback; a press on the
 * button named YesButton or NoButton hides it and reports true for YesButton, while other buttons
 * are ignored.
 */
using System;
using PelroDor.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PelroDor.Dialogues
{
    /// <summary>
    /// Asks a yes or no question; either button hides the dialogue and calls back with the answer.
    /// </summary>
    public class ConfirmationDialogue : ViewController
    {
        [SerializeField] private Text messageTextView;

        private Action<bool> callback;

        protected override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
        }

        public void Show(string message, Action<bool> callback)
        {
            gameObject.SetActive(true);
            messageTextView.text = message;
            this.callback = callback;
        }

        protected override void OnButtonPressed(object sender, EventArgs e)
        {
            string name = (sender as ButtonView).name;
            if (name == "YesButton" || name == "NoButton")
            {
                Hide();
                // Hiding first means a callback that calls Show again leaves the dialogue visible.
                callback?.Invoke(name == "YesButton");
            }
        }
    }
}
