using System.Collections.Generic;
using UiPath.Shared.Anchor2.ElementMatches;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The candidates that one combination of search steps found for a target with its anchors.
    /// </summary>
    internal class TargetSearchStepKeyMatch<TTarget, TSearchStep>
    {
        public TargetSearchStepKey<TSearchStep> Key { get; set; }

        public KeyMatchStatus Status { get; set; }

        public IReadOnlyList<TargetElementMatches<TTarget, TSearchStep>> Matches { get; set; }
    }
}
