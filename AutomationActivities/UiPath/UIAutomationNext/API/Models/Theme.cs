namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The colours of the indicate-at-runtime client's windows.
/// </summary>
public enum Theme
{
    Light,
    Dark
}
