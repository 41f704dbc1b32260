namespace UiPath.UIAutomationCore;

/// <summary>
/// The framework that the running project targets.
/// </summary>
public enum ProjectTargetFramework
{
    Legacy,
    Windows,
    Portable
}
