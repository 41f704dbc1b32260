using UiPath.UIAutomationCore.Services.Contracts;

namespace UiPath.UIAutomationNext.Telemetry
{
    internal static class UIATelemetryServiceExtensions
    {
        /// <summary>Sends the event under its own name.</summary>
        public static void Track<T>(this IUIATelemetryService service, T telemetryEvent) => service.TrackEvent(telemetryEvent);
    }
}
