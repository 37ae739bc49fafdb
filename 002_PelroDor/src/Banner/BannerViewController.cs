/*
 * Quits the application when the banner's exit button, assigned in the Inspector, is pressed. The
 * handler is attached in Awake and never removed.
 */
using PelroDor.UI;
using System;
using UnityEngine;

namespace PelroDor.Banner
{
    /// <summary>
    /// Basic logic for containing in-room banner on the side that has a logo and exit button
    /// </summary>
    public class BannerViewController : MonoBehaviour
    {
        [SerializeField] private ButtonView _exitButton;

        private void Awake()
        {
            _exitButton.Pressed += ExitButton_ButtonPressed;
        }

        private static void ExitButton_ButtonPressed(object sender, EventArgs e)
        {
            Application.Quit();
        }
    }
}
