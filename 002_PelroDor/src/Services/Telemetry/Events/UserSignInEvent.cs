/*
 * Telemetry event typed "User Sign In", whose property map stays empty.
 */
namespace PelroDor.Services.Telemetry.Events {
    public class UserSignInEvent : TelemetryEvent {

        private const string EventName = "User Sign In";

        public UserSignInEvent() {
            EventType = EventName;
        }
    }
}
