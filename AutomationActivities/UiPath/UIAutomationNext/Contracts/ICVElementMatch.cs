using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Element match that computer vision found, with the states it read from the element.
/// </summary>
internal interface ICVElementMatch : IElementMatch
{
    CvFlagType CheckFlag { get; }
}
