using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Contracts
{
    internal static class SearchResultExtensions
    {
        /// <summary>
        /// The target and the anchors that the search found, target first.
        /// </summary>
        public static IEnumerable<ISearchTargetResult> GetMatchedTargetAndAnchors(this ISearchResult result) =>
            new[] { result.Target }.Concat(result.Anchors ?? Enumerable.Empty<ISearchTargetResult>())
                .Where(t => t?.Target != null && t.ElementMatch != null);

        /// <summary>
        /// The target was found by a step that does not search by selector, such as an image or text search.
        /// </summary>
        public static bool IsIdentifiedWithNonSelector(this ISearchResult result) =>
            result?.Target is { } target && !target.SearchStep.IsSelectorBased();

        /// <summary>
        /// The target was found, by a step other than the first that it searches with.
        /// </summary>
        public static bool IsIdentifiedWithNonPrimarySearchStep(this ISearchResult result) =>
            result?.Target is { } target && !target.IsPrimarySearchStep();

        /// <summary>
        /// Found by the first of the steps that its target searches with; the later ones are fallbacks.
        /// </summary>
        public static bool IsPrimarySearchStep(this ISearchTargetResult result)
        {
            var steps = (long)(result?.Target?.SearchSteps ?? TargetSearchSteps.None);
            return steps != 0 && (long)result.SearchStep == (steps & -steps);
        }

        /// <summary>
        /// Whether the step is the first of the steps that the target searches with.
        /// </summary>
        public static bool IsPrimarySearchStep(this ITarget target, TargetSearchSteps step)
        {
            var steps = (long)(target?.SearchSteps ?? TargetSearchSteps.None);
            return steps != 0 && (long)step == (steps & -steps);
        }
    }
}
