namespace UiPath.UIAutomationNext.API.Enums;

/// <summary>
/// The choices of the user asked at run time about an element or an application that was not
/// found.
/// </summary>
public enum AskAtRuntimeOption
{
    Skip,
    Cancel,
    UpdateSelector,
    NewSelector,
    OpenNew,
}
