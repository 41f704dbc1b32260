/*
 * Telemetry event names for activity recovery, loaded and applied recovery, ancestry data and
 * feedback, all sharing one prefix.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal static class A4RTelemetryEvents
{
    public const string RecoveryEvent = "A4R.ActivityRecovery";
    public const string RecoveryLoadedEvent = "A4R.ActivityRecoveryLoaded";
    public const string AppliedRecoveryEvent = "A4R.AppliedActivityRecovery";
    public const string AncestryTelemetryEvent = "A4R.AncestryTelemetryData";
    public const string FeedbackEvent = "A4R.Feedback";
}
