using System.Collections.Generic;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// One search step's matches for one target. The container groups results by the ITarget
    /// reference, so pass the same instance.
    /// </summary>
    internal class TargetStepSearchResult : ITargetStepSearchResult
    {
        public ITarget Target { get; set; }

        public TargetSearchSteps Step { get; set; }

        /// <summary>
        /// Empty, not null, when the step found nothing.
        /// </summary>
        public IReadOnlyList<IElementMatch> Matches { get; set; } = new IElementMatch[0];
    }
}
