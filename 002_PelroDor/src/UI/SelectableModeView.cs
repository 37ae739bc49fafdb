/*
 * A ButtonView that drives an Animator to show selected and deselected states and carries a mode
 * string for ModeManager; two small event argument types sit alongside it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PelroDor.UI
{
    [RequireComponent(typeof(Button))]
    public class SelectableModeView : ButtonView
    {
        [SerializeField]
        private string _mode;
        public string Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        private Animator _anim;
        private Animator Anim
        {
            get
            {
                if (_anim == null)
                {
                    _anim = GetComponent<Animator>();
                }
                
                return _anim;
            }
            set { _anim = value; }
        }

        /// <summary>
        /// Raises Pressed first, then fires the clicked animation trigger.
        /// </summary>
        protected override void OnPressed()
        {
            base.OnPressed();

            Anim.SetTrigger("clicked");
        }

        public void ForceSelect()
        {
            Anim.SetBool("hovering", true);
            // Updating with zero time makes the Animator evaluate the new parameter at once, so
            // each step takes effect before the next parameter change.
            Anim.Update(0.0f);

            //Skips the intro clip and locks in a "selected" state
            Anim.SetTrigger("clicked");
            Anim.Update(0.0f);

            Anim.SetBool("hovering", false);
            Anim.Update(0.0f);

            // Calls the base directly so Pressed is raised without firing clicked a second time.
            base.OnPressed();
        }

        public void ForceDeselect()
        {
            Anim.SetTrigger("deselect");
        }
    }

    public class ModeSelect : EventArgs
    {
        public string Mode { get; private set; }

        public ModeSelect(string mode)
        {
            this.Mode = mode;
        }
    }

    public class ToggleEventArgs : EventArgs
    {
        public bool On { get; private set; }

        public ToggleEventArgs(bool on)
        {
            On = on;
        }
    }
}
