/*
 * Telemetry event typed "Launch Application", carrying the launched app's id, name and version.
 */
namespace PelroDor.Services.Telemetry.Events {
    public class ApplicationLaunchEvent : ApplicationEvent {

        private const string EventName = "Launch Application";

        public ApplicationLaunchEvent(string id, string name, string version) : base(id, name, version) {
            EventType = EventName;
        }
    }
}
