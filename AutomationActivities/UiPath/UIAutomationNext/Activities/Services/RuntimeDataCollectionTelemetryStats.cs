namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The telemetry of the runtime data collection of a job.
/// </summary>
internal class RuntimeDataCollectionTelemetryStats
{
    public int ActivityCount { get; set; }

    public int ScreenshotsTaken { get; set; }

    public DataCollectionTelemetryStats UploadStats { get; set; }
}
