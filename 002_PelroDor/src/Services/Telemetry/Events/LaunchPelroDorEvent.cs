/*
 * Telemetry event typed "Launch PelroDor", with no properties of its own.
 */
namespace PelroDor.Services.Telemetry.Events {
    public class LaunchPelroDorEvent : TelemetryEvent {

        private const string EventName = "Launch PelroDor";

        public LaunchPelroDorEvent() {
            EventType = EventName;
        }
    }
}
