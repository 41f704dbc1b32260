using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// What an object repository element keeps besides its target for the activities that need more:
/// the next link of an extraction and the extraction settings.
/// </summary>
internal interface IObjectRepositoryData : IObjectReference
{
    bool HasNextLinkTarget();

    /// <summary>The target of the next page link, or null when there is none.</summary>
    TargetAnchorable GetNextLinkTarget();

    void SetNextLinkTarget(TargetAnchorable target);

    InArgument<string> GetExtractSettings();

    void SetExtractSettings(InArgument<string> settings);
}
