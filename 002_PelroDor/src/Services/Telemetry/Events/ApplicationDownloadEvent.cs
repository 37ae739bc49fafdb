/*
 * Telemetry event typed "Download Application", carrying the app's id, name and version through
 * ApplicationEvent.
 */
namespace PelroDor.Services.Telemetry.Events {
    public class ApplicationDownloadEvent : ApplicationEvent {

        private const string EventName = "Download Application";

        public ApplicationDownloadEvent(string id, string name, string version) : base(id, name, version) {
            this.EventType = EventName;
        }
    }
}
