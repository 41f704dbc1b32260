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

        public IReadOnlyCollection<TargetElementMatch<ITarget, TargetSearchSteps>> SearchStepMatches { get; set; }

        public ISearchTargetResult FullSelectorMatch { get; set; }

        public SearchMessage Message { get; set; }

        public bool IsTargetFoundButNotVisible { get; set; }
    }
}
