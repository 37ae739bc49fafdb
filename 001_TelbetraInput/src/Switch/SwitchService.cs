using System;
using System.Linq;
using UnityEngine;

namespace Telbetra.Input.Switch
{
    /// <summary>
    /// A switch reaches Unity as a game controller whose first button is the switch.
    /// </summary>
    public class SwitchService
    {
        public event EventHandler Pressed;

        public bool IsDeviceConnected
        {
            get { return UnityEngine.Input.GetJoystickNames().Any(name => !string.IsNullOrEmpty(name)); }
        }

        internal void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                Pressed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
