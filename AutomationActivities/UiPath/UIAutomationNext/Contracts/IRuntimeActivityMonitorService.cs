using System;
using System.Activities;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Follows each activity's run for the runtime data collection, the runtime analysis and the integrations that watch the robot.
    /// </summary>
    internal interface IRuntimeActivityMonitorService
    {
        bool IsInitialized { get; }

        bool IsDataCollectionEnabled { get; }

        /// <summary>
        /// Takes either a wrapped or a plain workflow activity context.
        /// </summary>
        void Initialize(IActivityContextWrapper activityContext);

        void Initialize(ActivityContext activityContext);

        void ApplicationCardStart(string activityInstanceId, IApplicationCardRuntimeData runtimeData);

        /// <summary>
        /// The context carries the ActivityInstanceId that every later call for this run passes.
        /// </summary>
        void ActivityStart(IRuntimeDataCollectionContext runtimeContext, IActivityData activityData);

        /// <summary>
        /// End, fault and find-target end each have a synchronous and an asynchronous form; the
        /// token cancels the work.
        /// </summary>
        int ActivityEnd(string activityInstanceId, CancellationToken token);

        Task<int> ActivityEndAsync(string activityInstanceId, CancellationToken token);

        void ActivityFaulted(string activityInstanceId, Exception ex, CancellationToken token);

        Task ActivityFaultedAsync(string activityInstanceId, Exception ex, CancellationToken token);

        int FindTargetStart(IRuntimeDataCollectionContext runtimeContext, ITargetAnchorable target);

        int FindTargetByInputElement(string activityInstanceId, IUiNodeX inputNode);

        void FindTargetEnd(string activityInstanceId, ITargetAnchorable target, ISearchResult result);

        /// <summary>
        /// onlySaveResult is a switch that the synchronous FindTargetEnd does not take.
        /// </summary>
        Task FindTargetEndAsync(string activityInstanceId, ITargetAnchorable target, ISearchResult result, bool onlySaveResult, CancellationToken token);

        void SetActivityData(string activityInstanceId, IActivityData data);

        void SetSecondaryTarget(IRuntimeDataCollectionContext runtimeContext, ITargetAnchorable target);

        void SetVerification(IRuntimeDataCollectionContext runtimeContext, IVerifyExecutionRuntimeContext verifyExecutionRuntimeContext);
    }
}
