using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Models
{
    /// <summary>
    /// The telemetry of one target: how it is found and what kind of element it is.
    /// </summary>
    class TargetDataCollection
    {
        public string Id { get; init; }
        public TargetSearchSteps SearchSteps { get; init; }
        public UIElementType ElementType { get; init; }
        public NSemanticElementType? SemanticElementType { get; init; }
        public NElementVisibility Visibility { get; init; }
        public NWaitForReady WaitForReady { get; init; }
        public bool IsResponsive { get; init; }
        public int FuzzyMatches { get; init; }
        public int AnchorsCount { get; init; }

        /// <summary>
        /// Null for no target; the values are copied at the moment of the call.
        /// </summary>
        public static TargetDataCollection FromTargetAnchorable(ITargetAnchorable target)
        {
            if (target is null)
            {
                return null;
            }

            return new()
            {
                Id = target.Id,
                SearchSteps = target.SearchSteps,
                ElementType = target.ElementType,
                Visibility = target.Visibility,
                WaitForReady = target.WaitForReady,
                IsResponsive = target.IsResponsive,
                FuzzyMatches = target.FuzzyMatches,
                AnchorsCount = target.GetAnchors()?.Count() ?? 0
            };
        }
    }
}
