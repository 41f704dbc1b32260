using System.Collections.Generic;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts.Target
{
    /// <summary>
    /// What one search step found for one target or anchor.
    /// </summary>
    internal interface ITargetStepSearchResult
    {
        ITarget Target { get; }

        TargetSearchSteps Step { get; }

        IReadOnlyList<IElementMatch> Matches { get; }
    }
}
