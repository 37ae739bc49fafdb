/*
 * Holds the current mode string. SetMode stores it, logs it and raises ModeChanged with it, even
 * when the mode is unchanged.
 */
using System;
using UnityEngine;

namespace PelroDor.Mode {
    public class ModeModel : IModeSubject, IModeProvider {

        public event Action<string> ModeChanged;
        public string CurrentMode { get; private set;}

        public void SetMode(string mode) {
            this.CurrentMode = mode;
            this.OnModeChanged();
        }

        private void OnModeChanged() {
            Debug.Log(string.Format("Mode changed to {0}", CurrentMode));
            // With no subscribers, only the log line is written.
            if (ModeChanged != null) {
                ModeChanged(CurrentMode);
            }
        }
    }
}
