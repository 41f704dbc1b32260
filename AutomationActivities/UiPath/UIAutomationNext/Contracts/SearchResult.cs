/*
 * Holds the outcome of a successful target search: the matched target and anchors, all candidate
 * matches, per-step matches, a full-selector match, a message, a visibility flag and a semantic
 * cache. SetInferredTarget replaces Target with a new result that points at another node and keeps
 * the replaced one in OriginalTarget.
 */
using System.Collections.Generic;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Represents a successful search result of an operation.
    /// </summary>
    internal class SearchResult : ISearchResult
    {
        /// <inheritdoc />
        public ISearchTargetResult Target { get; set; }

        /// <inheritdoc />
        public IReadOnlyCollection<ISearchTargetResult> Anchors { get; set; }

        /// <inheritdoc />
        public IReadOnlyCollection<TargetElementMatches<ITarget, TargetSearchSteps>> AllMatches { get; set; }

        /// <inheritdoc />
        public IReadOnlyCollection<TargetElementMatch<ITarget, TargetSearchSteps>> SearchStepMatches { get; set; }

        /// <inheritdoc />
        public ISearchTargetResult FullSelectorMatch { get; set; }

        /// <inheritdoc />
        public SearchMessage Message { get; set; }

        /// <inheritdoc />
        public bool IsTargetFoundButNotVisible { get; set; }

        /// <inheritdoc />
        public ISemanticCache SemanticCache { get; set; }

        /// <summary>
        /// Set only by SetInferredTarget and null until it is called.
        /// </summary>
        public ISearchTargetResult OriginalTarget { get; private set; }

        public void SetInferredTarget(IUiNodeX node, TargetSearchSteps searchStep)
        {
            // Saved before Target is overwritten; a second call stores the first inferred target
            // here, not the search's own target.
            OriginalTarget = Target;
            // The new result keeps the old Target and ElementMatch (both null if there was no
            // Target) but takes the given node and search step.
            Target = new SearchTargetResult
            {
                Target = Target?.Target,
                SearchStep = searchStep,
                ElementMatch = Target?.ElementMatch,
                UiNode = node
            };
        }
    }
}
