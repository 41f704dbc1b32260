namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// What the healing agent did for an activity whose target was not found: the target it found in
/// its place, and the interferences (popups, covering windows) it cleared outside the application.
/// Either may be null.
/// </summary>
internal class RecoveryInfo
{
    public RecoveredTarget RecoveredTarget { get; set; }

    public RecoveredExternally RecoveredExternally { get; set; }
}
