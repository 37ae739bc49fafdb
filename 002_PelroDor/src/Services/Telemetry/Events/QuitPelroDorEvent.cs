/*
 * Telemetry event typed "Quit PelroDor", whose property map stays empty.
 */
namespace PelroDor.Services.Telemetry.Events {
    public class QuitPelroDorEvent : TelemetryEvent {

        private const string EventName = "Quit PelroDor";

        public QuitPelroDorEvent() {
            EventType = EventName;
        }
    }
}
