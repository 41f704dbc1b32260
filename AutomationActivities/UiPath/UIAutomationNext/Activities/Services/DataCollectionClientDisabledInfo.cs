using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// Why the upload of the runtime data collection was disabled.
/// </summary>
internal class DataCollectionClientDisabledInfo
{
    public DataCollectionClientDisabledReason Reason { get; set; }

    public string Message { get; set; }

    public TelemetryException Exception { get; set; }
}
