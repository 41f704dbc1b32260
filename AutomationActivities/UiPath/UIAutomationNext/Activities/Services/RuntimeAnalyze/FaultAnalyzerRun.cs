using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// The statistics of one analyzer's run: how long it took, what it found, or how it failed.
/// </summary>
internal record FaultAnalyzerRun(string Name, string Id)
{
    public long ElapsedMilliseconds { get; init; }

    public int DetectionsCount { get; init; }

    public TelemetryException Exception { get; init; }
}
