using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A target or anchor that a search found: the step that found it, where, and its node.
    /// </summary>
    internal interface ISearchTargetResult
    {
        ITarget Target { get; }

        TargetSearchSteps SearchStep { get; }

        IElementMatch ElementMatch { get; }

        IUiNodeX UiNode { get; }
    }
}
