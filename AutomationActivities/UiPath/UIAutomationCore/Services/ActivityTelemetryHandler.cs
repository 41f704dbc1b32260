using UiPath.UIAutomationCore.Services.Contracts;

namespace UiPath.UIAutomationCore.Services
{
    /// <summary>
    /// Sends the activities' runtime telemetry events. Plain stand-in: the robot's telemetry
    /// channel is not part of this program, so the handler reports itself disabled and sends
    /// nothing.
    /// </summary>
    internal class ActivityTelemetryHandler : IUIATelemetryService
    {
        public bool IsEnabled => false;

        public void TrackEvent<T>(T telemetryEvent, string eventName = null)
        {
        }

        public void TrackRuntimeEvent<T>(T telemetryEvent, string eventName) => TrackEvent(telemetryEvent, eventName);
    }
}
