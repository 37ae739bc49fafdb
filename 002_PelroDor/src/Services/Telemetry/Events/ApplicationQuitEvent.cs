/*
 * Telemetry event typed "Application Quit", carrying the closed app's id, name and version.
 */
namespace PelroDor.Services.Telemetry.Events {
    public class ApplicationQuitEvent : ApplicationEvent {

        private const string EventName = "Application Quit";

        public ApplicationQuitEvent(string id, string name, string version) : base(id, name, version) {
            EventType = EventName;
        }
    }
}
