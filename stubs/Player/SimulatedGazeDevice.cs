// Stand-in for the gaze device host and its eye tracker: one simulated device, driven by the
// player's console (gaze X Y, blink, gaze-device on|off) or by a test.
using System;
using Telbetra.Input;
using UnityEngine;

namespace Player
{
    public class SimulatedGazeDeviceHost : MonoBehaviour, IGazeDeviceHost
    {
        public event EventHandler<GazeDeviceConnectionStateChanged> DeviceConnectionStateChanged;

        private bool connected = true;

        public SimulatedGazeDevice Device { get; } = new SimulatedGazeDevice();

        public bool Connected
        {
            get { return connected; }
            set
            {
                connected = value;
                DeviceConnectionStateChanged?.Invoke(this, new GazeDeviceConnectionStateChanged());
            }
        }

        public IGazeDevice[] GetConnectedGazeDevices()
        {
            return connected ? new IGazeDevice[] { Device } : new IGazeDevice[0];
        }

        private void Update()
        {
            Device.FinishCalibration();
        }
    }

    public class SimulatedGazeDevice : IGazeDevice
    {
        public event EventHandler CalibrationComplete;
        public event EventHandler<BlinkEventArgs> Blink;

        private Vector2 position;
        private bool calibrating;

        public float Timestamp { get; private set; }

        /// <summary>
        /// Where the person looks, 0 to 1 on each axis.
        /// </summary>
        public Vector2 GazePosition
        {
            get { return position; }
            set
            {
                position = value;
                Timestamp = (float)DateTime.Now.TimeOfDay.TotalSeconds;
            }
        }

        public void Calibrate()
        {
            calibrating = true;
        }

        public void SimulateBlink()
        {
            Blink?.Invoke(this, new BlinkEventArgs());
        }

        internal void FinishCalibration()
        {
            if (!calibrating)
                return;
            calibrating = false;
            CalibrationComplete?.Invoke(this, EventArgs.Empty);
        }
    }
}
