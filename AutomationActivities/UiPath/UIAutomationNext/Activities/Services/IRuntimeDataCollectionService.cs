using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Robot.Activities.Api;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Collects the data of the activities' runs, their targets and screenshots, for upload.
    /// </summary>
    internal interface IRuntimeDataCollectionService
    {
        RuntimeDataCollectionOptions CollectionOptions { get; }

        bool IsEnabled { get; }

        /// <summary>
        /// The activity monitor calls this once during its setup. The executor runtime may be null.
        /// </summary>
        void Initialize(IExecutorRuntime executorRuntime);

        void ApplicationCardStart(string activityInstanceId, IApplicationCardRuntimeData runtimeData);

        void ActivityStart(IRuntimeDataCollectionContext runtimeContext, IActivityData activityData);

        void SetActivityData(string activityInstanceId, IActivityData data);

        void SetSecondaryTarget(IRuntimeDataCollectionContext runtimeContext, ITargetAnchorable target);

        void SetVerification(IRuntimeDataCollectionContext runtimeContext, IVerifyExecutionRuntimeContext verifyExecutionRuntimeContext);

        Task SendAIRExceptionAsync(string fileName, string json, CancellationToken token);

        /// <summary>
        /// The activity monitor passes the profiler results path from the executor's completion
        /// callback; it may be null.
        /// </summary>
        Task FlushAsync(string? profilerFilePath, CancellationToken token);

        int FindTargetStart(IRuntimeDataCollectionContext runtimeContext, ITargetAnchorable target);

        int FindTargetByInputElement(string activityInstanceId, IUiNodeX? inputNode);

        void FindTargetEnd(string activityInstanceId, ITargetAnchorable? target, ISearchResult? result);

        /// <summary>
        /// The activity monitor adds the returned int to the analyzer's figure, and returns 0 when
        /// this throws.
        /// </summary>
        int ActivityEnd(string activityInstanceId, CancellationToken token);

        void ActivityFaulted(string activityInstanceId, Exception ex, CancellationToken token);
    }
}
