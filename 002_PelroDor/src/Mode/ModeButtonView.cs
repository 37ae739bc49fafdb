/*
 * Button for one mode, whose name is set in the inspector. Pressing it raises Activated with that
 * mode. Setting On drives the Animator's "On" bool, which switches the button's selected look.
 */
using System;
using UnityEngine;


namespace PelroDor.Mode {
    public class ModeButtonView : UI.ButtonView {

        private const string OnAnimParameter = "On";

        [SerializeField]
        private string _mode;

        public event EventHandler<ModeActivatedEventArgs> Activated;

        private Animator _anim;

        public string Mode {
            get {
                return _mode;
            }
            private set {
                _mode = value;
            }
        }

        private bool _on;

        public bool On {
            get {
                return _on; 
            }
            // Each set pushes the value to the Animator, even when it has not changed.
            set {
                _on = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Fetches the Animator lazily, so setting On before Awake still finds the component.
        /// </summary>
        private Animator Anim {
            get {
                if (_anim == null) {
                    _anim = GetComponent<Animator>();
                }
                return _anim;
            }
            set { _anim = value; }
        }

        protected override void Awake() {
            base.Awake();
            Anim = GetComponent<Animator>();
        }

        private void UpdateView() {
            Anim.SetBool(OnAnimParameter, On);
        }

        protected override void OnPressed() {
            // The base press handling runs before Activated is raised.
            base.OnPressed();
            this.OnModeActivated();
        }

        private void OnModeActivated() {
            if (Activated != null) {
                Activated(this, new ModeActivatedEventArgs(Mode));
            }
        }
    }
}
