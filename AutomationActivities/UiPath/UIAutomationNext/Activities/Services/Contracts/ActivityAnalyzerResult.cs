namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

/// <summary>
/// What the analysis of a failed activity decided: run it again, or fail with this exception.
/// </summary>
internal class ActivityAnalyzerResult
{
    public bool Retry { get; set; }

    public Exception Exception { get; set; }
}
