namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// How long an activity waits for the application to load.
/// </summary>
public enum NWaitForReady
{
    None,
    Interactive,
    Complete,
    COMPLETE,
    none,
}
