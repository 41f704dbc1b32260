namespace UiPath.Studio.Api.Telemetry
{
    /// <summary>
    /// Studio's API for telemetry functionality.
    /// </summary>
    public interface ITelemetryService
    {
        /// <summary>
        /// Gets a value indicating whether the telemetry is enabled.
        /// </summary>
        bool IsEnabled { get; }
    }
}
