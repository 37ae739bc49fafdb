/*
 * Adapts a switch service to ISwitchService. Pressed subscriptions go straight to the wrapped
 * service's event, while the connection check reads the switch of the shared InputService
 * singleton rather than the wrapped instance.
 */
using System;
using System.Threading.Tasks;
using PelroDor.API;
using Telbetra.Input;
using Telbetra.Input.Switch;

namespace PelroDor.Api
{
    public class SwitchServiceAdapter : ISwitchService
    {
        private readonly SwitchService _service;

        public SwitchServiceAdapter(SwitchService service)
        {
            _service = service;
        }

        public event EventHandler Pressed
        {
            add => _service.Pressed += value;
            remove => _service.Pressed -= value;
        }

        public async Task<bool> IsSwitchDeviceConnected()
        {
            return Singleton<InputService>.Instance.Switch.IsDeviceConnected;
        }
    }
}
