namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// How input reaches the application.
/// </summary>
public enum NInteractionMode
{
    HardwareEvents,
    Simulate,
    Simulated,
    Background,
    BackgroundResilient,
    Instantaneous,
    Debugger,
    Automatic,
    UiElement,
    WindowMessages,
}
