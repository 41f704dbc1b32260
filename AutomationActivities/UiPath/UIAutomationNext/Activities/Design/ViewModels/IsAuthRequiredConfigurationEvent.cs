namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

/// <summary>
/// Telemetry of a browser card's authentication switched on or off.
/// </summary>
internal class IsAuthRequiredConfigurationEvent
{
    public bool Required { get; set; }
}
