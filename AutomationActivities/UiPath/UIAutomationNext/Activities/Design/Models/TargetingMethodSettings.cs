using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// The targeting methods that one section of the project settings turns on.
/// </summary>
internal class TargetingMethodSettings : ITargetingMethodSettings
{
    public bool EnableSelector { get; set; }

    public bool EnableFuzzySelector { get; set; }

    public bool EnableImage { get; set; }

    public bool IgnoreSelectorsWithIdx { get; set; }

    public bool EnableAnchors { get; set; }

    public bool EnableComputerVision { get; set; }

    public NInteractionMode? InteractionMode { get; set; }

    public string ProjectSettingsSection { get; set; }
}
