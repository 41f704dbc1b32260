using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Used by activities that need to modify the newly discovered target
    /// </summary>
    internal interface IActivityRecoveredTargetEnhancer
    {
        /// <summary>
        /// Update a recovered target to give Unified Targets stronger anchors.
        /// </summary>
        Task EnhanceTarget(ActivityRecoveredTargetEnhancerRequest request, CancellationToken token);
    }
}
