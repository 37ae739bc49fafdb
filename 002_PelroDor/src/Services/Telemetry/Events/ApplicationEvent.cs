/*
 * Base for per-application telemetry events that fills three fixed property keys with the id, name
 * and version; each subclass then sets EventType.
 */
namespace PelroDor.Services.Telemetry.Events {
    public class ApplicationEvent : TelemetryEvent {

        private const string ApplicationNameProperty = "Application Name";
        private const string ApplicationIdProperty = "Application Id";
        private const string ApplicationVersionProperty = "Application Version";

        protected ApplicationEvent(string id, string name, string version) {
            // The keys go into the dictionary that TelemetryEvent's initializer creates.
            EventProperties.Add(ApplicationIdProperty, id);
            EventProperties.Add(ApplicationNameProperty, name);
            EventProperties.Add(ApplicationVersionProperty, version);
        }
    }
}
