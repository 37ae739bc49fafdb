/*
 * Keeps one button of a group marked as selected, deselecting the rest, and raises ModeChanged
 * with its mode string when a press switches to a different button. Start subscribes to every
 * button's Pressed event and force-selects the default. SetMode drives the same path by invoking a
 * matching button's click.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace PelroDor.UI
{
    public class ModeChangedEventArgs : EventArgs
    {
        public string mode;
        public ModeChangedEventArgs(string mode)
        {
            this.mode = mode;
        }
    }

    public class ModeManager : MonoBehaviour
    {
        public SelectableModeView[] ModalButtons;
        public SelectableModeView DefaultMode;
        private SelectableModeView _currentMode;

        public event EventHandler<ModeChangedEventArgs> ModeChanged;

        protected virtual void Start()
        {
            foreach (SelectableModeView button in ModalButtons)
            {
                button.Pressed += Button_ButtonPressed;
            }

            // The current mode is set before ForceSelect. Its Pressed event then reaches
            // Button_ButtonPressed, matches the current mode and returns, so startup raises no
            // ModeChanged.
            _currentMode = DefaultMode;
            _currentMode.ForceSelect();
        }

        public void OnEnable()
        {
            // OnEnable runs before Start on first activation, when nothing is current yet; later
            // re-enables restore the selection visuals.
            if (_currentMode == null)
                return;

            _currentMode.ForceSelect();
            RefreshSelection();
        }

        public void SetMode(string mode)
        {
            foreach (SelectableModeView button in ModalButtons)
            {
                // Every matching button is clicked in array order, so with duplicate modes the
                // last one becomes current; an unknown mode does nothing.
                if (button.Mode == mode)
                {
                    button.Button.onClick.Invoke();
                }
            }
        }

        public void Reset()
        {
            _currentMode = DefaultMode;
            _currentMode.ForceSelect();
            RefreshSelection();
        }

        void Button_ButtonPressed(object sender, EventArgs e)
        {
            var button = (SelectableModeView)sender;

            if (_currentMode == button)
            {
                return;
            }

            _currentMode = button;
            RefreshSelection();
            OnModeChanged();
        }

        /// <summary>
        /// Forces all the modal buttons to be NOT selected, except for the current mode.
        /// </summary>
        private void RefreshSelection()
        {
            foreach (SelectableModeView button in ModalButtons)
            {
                if (button != _currentMode)
                {
                    button.ForceDeselect();
                }
            }
        }

        void OnModeChanged()
        {
            ModeChanged?.Invoke(this, new ModeChangedEventArgs(_currentMode.Mode));
        }
    }
}
