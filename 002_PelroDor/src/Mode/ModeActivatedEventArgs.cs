/*
 * Carries the mode string of a pressed mode button to Activated handlers.
 */
using System;

namespace PelroDor.Mode {
    public class ModeActivatedEventArgs : EventArgs {
        public string Mode { get; private set; }

        public ModeActivatedEventArgs(string mode) {
            this.Mode = mode;
        }
    }
}
