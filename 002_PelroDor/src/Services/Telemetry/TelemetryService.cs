/*
 * Gives access to the ITelemetry component on the same GameObject.
 */
using PelroDor.Services.Telemetry;

namespace PelroDor.Services.Telemetry {
    public class TelemetryService : Singleton<TelemetryService> {

        private ITelemetry _telemetry;

        public ITelemetry Telemetry {
            get {
                // The component is looked up on first use and cached; if none is found, the lookup
                // repeats on each access.
                if (_telemetry == null) {
                    _telemetry = GetComponent<ITelemetry>();
                }
                return _telemetry;
            }
        }

    }
}
