/*
 * Telemetry event typed "User Sign Out", whose property map stays empty.
 */
namespace PelroDor.Services.Telemetry.Events {
    public class UserSignOutEvent : TelemetryEvent {

        private const string EventName = "User Sign Out";

        public UserSignOutEvent() {
            EventType = EventName;
        }

    }
}
