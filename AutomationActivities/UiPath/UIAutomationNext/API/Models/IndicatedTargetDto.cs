namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// A target indicated at run time, with what telemetry records about how it was indicated.
/// </summary>
public class IndicatedTargetDto : TargetAnchorableDto
{
    public string TelemetryData { get; set; }
}
