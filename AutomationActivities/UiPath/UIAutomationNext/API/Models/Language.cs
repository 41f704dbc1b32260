namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The language of the indicate-at-runtime client's windows.
/// </summary>
public enum Language
{
    English
}
