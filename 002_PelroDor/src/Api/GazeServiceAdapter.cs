/*
 * Exposes the shared InputService gaze source through IGazeService. Calibration, connection status
 * and both the filtered and raw gaze positions are read straight from the singleton on every call,
 * and the source's Blink event is re-raised with this adapter as the sender.
 */
using System;
using System.Threading.Tasks;
using PelroDor.API;
using Telbetra.Input;

namespace PelroDor.Api
{
    using Vector2 = PelroDor.API.Vector2;
    
    public class GazeServiceAdapter : IGazeService
    {
        public event EventHandler<BlinkEventArgs> Blink;

        public GazeServiceAdapter()
        {
            // Each construction adds one lambda that this class never removes, so every adapter
            // instance keeps forwarding blinks for as long as the gaze source exists.
            Singleton<InputService>.Instance.Gaze.Blink += (s, args) =>
            {
                Blink?.Invoke(this, args);
            };
        }
        
        public async Task Calibrate()
        {
            Singleton<InputService>.Instance.Gaze.Calibrate();            
        }

        public async Task<bool> IsGazeDeviceConnected()
        {
            return Singleton<InputService>.Instance.Gaze.IsGazeDeviceConnected;
        }

        public async Task<Vector2> GetPosition()
        {
            // Builds the API-side Vector2 chosen by the alias above from the x and y of the
            // current gaze position.
            return new Vector2(
                Singleton<InputService>.Instance.Gaze.GazePosition.x,
                Singleton<InputService>.Instance.Gaze.GazePosition.y
            );
        }

        public async Task<Vector2> GetRawPosition()
        {
            return new Vector2(
                Singleton<InputService>.Instance.Gaze.RawGazePosition.x,
                Singleton<InputService>.Instance.Gaze.RawGazePosition.y
            );
        }
    }
}
