using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Used by activities that need to analyze target find error
    /// </summary>
    internal interface IActivityTargetFindMonitor
    {
        /// <summary>
        /// Called when a target is found successfully, or legacy mode is used
        /// </summary>
        Task TargetFoundAsync(ActivityRuntimeContext runtimeData, ITargetAnchorable target, ISearchResult result, CancellationToken token);

        /// <summary>
        /// Called when a target is not found, and the target find analysis needs to be done.
        /// </summary>
        Task TargetNotFoundAsync(ActivityRuntimeContext runtimeData, ITargetAnchorable target, ISearchResult result, CancellationToken token);
    }
}
