using UiPath.UIAutomationCore.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.ClientServices
{
    internal partial class ClientTelemetryService : IUIATelemetryService
    {
        /// <summary>
        /// Telemetry is always reported as disabled on this client.
        /// </summary>
        public bool IsEnabled => false;

        /// <summary>
        /// Nothing is sent, as telemetry is disabled here.
        /// </summary>
        public void TrackEvent<T>(T telemetryEvent, string eventName = null)
        {
        }
    }
}
