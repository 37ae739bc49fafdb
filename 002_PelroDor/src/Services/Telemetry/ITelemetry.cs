/*
 * Records one telemetry event; AccountManagement logs sign-in, sign-up and sign-out through it.
 */
namespace PelroDor.Services.Telemetry
{
    public interface ITelemetry
    {
        void LogEvent(TelemetryEvent eventData);
    }
}
