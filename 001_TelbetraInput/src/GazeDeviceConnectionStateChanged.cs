using System;

namespace Telbetra.Input
{
    /// <summary>
    /// Raised by a device host when a device connects or disconnects.
    /// </summary>
    public class GazeDeviceConnectionStateChanged : EventArgs
    {
    }
}
