using System;
using System.Collections;
using UnityEngine;

namespace PelroDor.UI
{
    /// <summary>
    /// Base of the hub's views: hears every ButtonView below it, and shows or hides its GameObject.
    /// </summary>
    public abstract class ViewController : MonoBehaviour, IViewController
    {
        protected virtual void Start()
        {
            foreach (ButtonView button in GetComponentsInChildren<ButtonView>(true))
            {
                button.Pressed += OnButtonPressed;
            }
        }

        protected abstract void OnButtonPressed(object sender, EventArgs e);

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows element, then hides it again after the given real-time seconds.
        /// </summary>
        protected IEnumerator ShowElementForDuration(GameObject element, float seconds)
        {
            element.SetActive(true);
            yield return new WaitForSecondsRealtime(seconds);
            element.SetActive(false);
        }
    }
}
