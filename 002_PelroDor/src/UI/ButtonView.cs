/*
 * Forwards clicks on a sibling Unity Button as a plain Pressed event whose sender is this
 * component, so subscribers may cast it back to the subclass.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PelroDor.UI
{
    /// <summary>
    /// Wrapper class for Button. Generically passes a Pressed event when the button is clicked.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class ButtonView : MonoBehaviour
    {
        private Button _button;
        public Button Button
        {
            // Fetched lazily so that other components can reach the Button even before this
            // object's Awake has run.
            get 
            {
                if (_button == null)
                {
                    _button = GetComponent<Button>();    
                }
                
                return _button;
            }
            private set
            { _button = value; }
        }

        public event EventHandler Pressed;

        protected virtual void Awake()
        {
            Button = GetComponent<Button>();
            Button.onClick.AddListener(OnPressed);
        }

        private void OnDestroy()
        {
            // Pairs with Awake so the Button keeps no listener for a destroyed component.
            Button.onClick.RemoveListener(OnPressed);
        }

        protected virtual void OnPressed()
        {
            Pressed?.Invoke(this, new EventArgs());
        }
    }
}
