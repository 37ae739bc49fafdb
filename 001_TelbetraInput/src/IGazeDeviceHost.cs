using System;

namespace Telbetra.Input
{
    // An object that can provide gaze devices.
    public interface IGazeDeviceHost
    {
		event EventHandler<GazeDeviceConnectionStateChanged> DeviceConnectionStateChanged;

		/// <summary>
		/// Call again after DeviceConnectionStateChanged to see which devices are still connected.
		/// </summary>
		IGazeDevice[] GetConnectedGazeDevices();
	}
}
