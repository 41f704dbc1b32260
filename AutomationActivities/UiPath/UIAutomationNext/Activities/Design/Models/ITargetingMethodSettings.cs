using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// The targeting methods that the project settings allow for the application of a picked element.
/// </summary>
internal interface ITargetingMethodSettings
{
    bool EnableSelector { get; }

    bool EnableFuzzySelector { get; }

    bool EnableImage { get; }

    /// <summary>
    /// A selector that tells the element by its index among its siblings is not used.
    /// </summary>
    bool IgnoreSelectorsWithIdx { get; }

    bool EnableAnchors { get; }

    bool EnableComputerVision { get; }

    /// <summary>
    /// The interaction mode the recorder's steps use when the user leaves it on automatic.
    /// </summary>
    NInteractionMode? InteractionMode { get; }

    /// <summary>
    /// The project settings section the methods were read from, as the notifications name it.
    /// </summary>
    string ProjectSettingsSection { get; }
}
