using System.Collections.Generic;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What the search of a target found: the element found for the target and its anchors, and
    /// every candidate and step match that the search considered.
    /// </summary>
    internal interface ISearchResult
    {
        ISearchTargetResult Target { get; }

        IReadOnlyCollection<ISearchTargetResult> Anchors { get; }

        IReadOnlyCollection<TargetElementMatches<ITarget, TargetSearchSteps>> AllMatches { get; }

        IReadOnlyCollection<TargetElementMatch<ITarget, TargetSearchSteps>> SearchStepMatches { get; }

        /// <summary>
        /// The element that the target's full selector found, whatever the step that found the target.
        /// </summary>
        ISearchTargetResult FullSelectorMatch { get; }

        SearchMessage Message { get; }

        bool IsTargetFoundButNotVisible { get; }

        ISemanticCache SemanticCache { get; }

        /// <summary>
        /// The target as the search found it, before a node was inferred in its place; null when
        /// none was.
        /// </summary>
        ISearchTargetResult OriginalTarget { get; }

        /// <summary>
        /// Puts the inferred node, found by the given step, in place of the found target, which
        /// stays as the original target.
        /// </summary>
        void SetInferredTarget(IUiNodeX node, TargetSearchSteps searchStep);
    }
}
