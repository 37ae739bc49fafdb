using System;
using System.Threading.Tasks;
using Telbetra.Input;

namespace PelroDor.API
{
    /// <summary>
    /// The gaze input that the local API serves to launched applications.
    /// </summary>
    public interface IGazeService
    {
        /// <summary>
        /// Raised when the gaze device sees the person blink.
        /// </summary>
        event EventHandler<BlinkEventArgs> Blink;

        /// <summary>
        /// Starts a calibration of the gaze device.
        /// </summary>
        Task Calibrate();

        Task<bool> IsGazeDeviceConnected();

        /// <summary>
        /// The current gaze position in screen pixels.
        /// </summary>
        Task<Vector2> GetPosition();

        /// <summary>
        /// The current gaze position as the device reports it, 0 to 1 on each axis.
        /// </summary>
        Task<Vector2> GetRawPosition();
    }
}
