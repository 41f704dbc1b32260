namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// The version of an application card's application; a card made before versions were kept is
/// Legacy, the default.
/// </summary>
public enum NTargetAppVersion
{
    Legacy,
    Current,
}
