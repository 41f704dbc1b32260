using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Used by the activities that never fail
    /// </summary>
    internal interface IActivityRunMonitor
    {

        /// <summary>
        /// Check if a target has been used with the Selector indicated override
        /// </summary>
        /// <param name="runtimeData">The Runtime data.</param>
        /// <param name="target">The target.</param>
        /// <param name="result">The search result.</param>
        /// <param name="token">Cancellation token.</param>
        Task CheckSelectorsAsync(ActivityRuntimeContext runtimeData, ITargetAnchorable target, ISearchResult result, CancellationToken token);

        void ActivityEnd(ActivityRuntimeContext runtimeData, CancellationToken token);
    }
}
