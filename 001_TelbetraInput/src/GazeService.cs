/*
 * Reduces a device host to one gaze device: the host's first connected device, whose blink and
 * calibration events are raised again with this service as sender, and whose 0-to-1 position is
 * copied on each Update call. Each connection change the host reports moves the handlers from the
 * old device to whichever device is first now, so a dropped device stops raising events here.
 * GazePosition scales the stored position by the current screen size.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Telbetra.Input
{
    /// <summary>
    /// Follows the first connected device of a host: its position, blinks and calibration.
    /// </summary>
    public class GazeService
    {
        public event EventHandler<BlinkEventArgs> Blink;
        public event EventHandler CalibrationComplete;

        private readonly IGazeDeviceHost _host;
        private IGazeDevice _device;

        public GazeService(IGazeDeviceHost host)
        {
            _host = host;
            // A null host means there is never a device: IsGazeDeviceConnected stays false and
            // Calibrate does nothing.
            if (_host == null)
            {
                return;
            }
            _host.DeviceConnectionStateChanged += (sender, e) => ReadConnectedDevices();
            ReadConnectedDevices();
        }

        public bool IsGazeDeviceConnected
        {
            get { return _device != null; }
        }

        /// <summary>
        /// The device's position, 0 to 1 on each axis, as of the last frame.
        /// </summary>
        public Vector2 RawGazePosition { get; private set; }

        /// <summary>
        /// The position in screen pixels.
        /// </summary>
        public Vector2 GazePosition
        {
            get { return new Vector2(RawGazePosition.x * Screen.width, RawGazePosition.y * Screen.height); }
        }

        public void Calibrate()
        {
            _device?.Calibrate();
        }

        internal void Update()
        {
            // Without a device the last position is kept, not reset.
            if (_device != null)
            {
                RawGazePosition = _device.GazePosition;
            }
        }

        private void ReadConnectedDevices()
        {
            if (_device != null)
            {
                // Unsubscribing first keeps a device that is still first after a change from being
                // subscribed twice.
                _device.Blink -= Device_Blink;
                _device.CalibrationComplete -= Device_CalibrationComplete;
            }
            _device = _host.GetConnectedGazeDevices().FirstOrDefault();
            if (_device != null)
            {
                _device.Blink += Device_Blink;
                _device.CalibrationComplete += Device_CalibrationComplete;
            }
        }

        private void Device_Blink(object sender, BlinkEventArgs e)
        {
            Blink?.Invoke(this, e);
        }

        private void Device_CalibrationComplete(object sender, EventArgs e)
        {
            CalibrationComplete?.Invoke(this, e);
        }
    }
}
