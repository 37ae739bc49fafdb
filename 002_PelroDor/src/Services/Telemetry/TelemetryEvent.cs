/*
 * Telemetry record made of an event type and a string property map that starts empty.
 */
using System.Collections.Generic;

namespace PelroDor.Services.Telemetry {
    public class TelemetryEvent {
        public string EventType { get; set; }
        public Dictionary<string, string> EventProperties { get; set; } = new Dictionary<string, string>();
    }
}
