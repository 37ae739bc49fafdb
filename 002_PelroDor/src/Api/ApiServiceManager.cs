/*
 * On Awake, wraps the shared input service's gaze and switch sources in adapters and hands them to
 * an APIService on DefaultPort, starting it at once. The service is disposed when the application
 * quits, so it runs for the whole session.
 */
using System;
using PelroDor.API;
using Telbetra.Input;
using UnityEngine;

namespace PelroDor.Api
{
    public class ApiServiceManager : MonoBehaviour
    {
        public event EventHandler Pressed;
        public event EventHandler<BlinkEventArgs> Blink;

        private const int DefaultPort = 8352;

        private APIService _service;
        private GazeServiceAdapter _gazeService;
        private SwitchServiceAdapter _switchService;
        
        private void Awake()
        {
            _gazeService = new GazeServiceAdapter();
            _switchService = new SwitchServiceAdapter(
                Singleton<InputService>.Instance.Switch
            );

            _service = new APIService(_gazeService, _switchService, DefaultPort);
            _service.Start();
        }

        private void OnApplicationQuit()
        {
            _service.Dispose();
        }
    }
}
