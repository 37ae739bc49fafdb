using System;

namespace Telbetra.Input
{
    /// <summary>
    /// Raised when a gaze device sees the person blink.
    /// </summary>
    public class BlinkEventArgs : EventArgs
    {
    }
}
