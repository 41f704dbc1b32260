/*
 * Contract for alternate ways to search for a target, namely fuzzy, semantic, fuzzy-text,
 * responsive, strict close-match and computer-vision searches; each returns a search result, or
 * null.
 */
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    internal interface ITargetFindAlternateService
    {
        Task<ISearchResult?> FuzzyFind(ActivityRuntimeTargetContext runtimeContext, ISearchResult activitySearchResult, ISearchResult fuzzySearchResult, CancellationToken token);
        Task<ISearchResult?> SemanticFind(ActivityRuntimeTargetContext runtimeContext, CancellationToken token);
        /// <summary>
        /// Unlike the other searches, this takes a single target, its existing and fuzzy results,
        /// and a map from each target to a list of its fuzzy selectors' text attribute strings.
        /// </summary>
        Task<ISearchResult?> FuzzyTextFind(ITarget target, ISearchResult result, ISearchResult fuzzySearchResult, Dictionary<ITarget, List<string>> targetFuzzySelectorsWithTextAttr, CancellationToken token);
        Task<ISearchResult?> ResponsiveFind(ActivityRuntimeTargetContext runtimeContext, CancellationToken token);
        Task<ISearchResult?> StrictCloseMatchesFind(ActivityRuntimeTargetContext runtimeContext, CancellationToken token);
        Task<ISearchResult?> ComputerVisionFindAsync(ActivityRuntimeTargetContext runtimeContext, CancellationToken token);
    }
}
