using System;

namespace Telbetra.Input
{
    /// <summary>
    /// An eye tracker: its gaze position, a calibration it can run, and the blinks it sees.
    /// </summary>
    public interface IGazeDevice : IGazeInputProvider
    {
        event EventHandler CalibrationComplete;
        event EventHandler<BlinkEventArgs> Blink;

        void Calibrate();
    }
}
