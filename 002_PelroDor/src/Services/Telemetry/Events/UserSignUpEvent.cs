/*
 * Telemetry event typed "User Sign Up", whose property map stays empty.
 */
namespace PelroDor.Services.Telemetry.Events {
    public class UserSignUpEvent : TelemetryEvent {

        private const string EventName = "User Sign Up";

        public UserSignUpEvent() {
            EventType = EventName;
        }

    }
}
