namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Where the designers run.
/// </summary>
public enum DesignEnvironment
{
    Studio,
    RemoteDesigner,
    Integration,
    Coded,
}
