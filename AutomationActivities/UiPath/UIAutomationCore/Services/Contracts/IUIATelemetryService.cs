namespace UiPath.UIAutomationCore.Services.Contracts;

/// <summary>
/// Sends the telemetry events of the designers and activities, under an event name or the
/// event's own.
/// </summary>
internal interface IUIATelemetryService
{
    bool IsEnabled { get; }

    void TrackEvent<T>(T telemetryEvent, string eventName = null);
}
