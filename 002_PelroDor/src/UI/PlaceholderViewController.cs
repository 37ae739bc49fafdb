/*
 * A ViewController that does nothing when its buttons are pressed.
 */
using System;
using UnityEngine;

namespace PelroDor.UI
{
    public class PlaceholderViewController : ViewController
    {
        protected override void OnButtonPressed(object sender, EventArgs e)
        {
        
        }
    }
}
