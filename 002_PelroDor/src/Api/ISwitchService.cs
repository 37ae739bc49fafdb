using System;
using System.Threading.Tasks;

namespace PelroDor.API
{
    /// <summary>
    /// The switch input that the local API serves to launched applications.
    /// </summary>
    public interface ISwitchService
    {
        /// <summary>
        /// Raised when the switch is pressed.
        /// </summary>
        event EventHandler Pressed;

        Task<bool> IsSwitchDeviceConnected();
    }
}
