using System.Linq;
using PelroDor.Services.Telemetry.Events;
using UnityEngine;

namespace PelroDor.Services.Telemetry
{
    /// <summary>
    /// Records each telemetry event, with its properties, in the hub's log; also records the hub's
    /// own launch and quit.
    /// </summary>
    public class LogTelemetry : MonoBehaviour, ITelemetry
    {
        public void LogEvent(TelemetryEvent eventData)
        {
            string properties = string.Join(", ", eventData.EventProperties.Select(p => p.Key + "=" + p.Value));
            Log.LogString(string.Format("Telemetry: {0} {{{1}}}", eventData.EventType, properties));
        }

        private void Start()
        {
            LogEvent(new LaunchPelroDorEvent());
        }

        private void OnApplicationQuit()
        {
            LogEvent(new QuitPelroDorEvent());
        }
    }
}
