/*
 * Contract for a fuzzy search that looks for a replacement target within a runtime context.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Used for fuzzy target search
    /// </summary>
    internal interface IFuzzyTargetFinder
    {
        /// <summary>
        /// A null result means no new target was found; otherwise the tuple pairs the inference
        /// method used with its search result.
        /// </summary>
        Task<(NewTargetInferMethod method, ISearchResult searchResult)?> FindNewTarget(ActivityRuntimeTargetContext runtimeContext, FuzzyTargetFinderParameters parameters, CancellationToken token);
    }
}
