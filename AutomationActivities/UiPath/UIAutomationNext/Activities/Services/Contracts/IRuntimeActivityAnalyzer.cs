using System.Activities;
using UiPath.Robot.Activities.Api;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

/// <summary>
/// Follows each activity run and, when one fails, analyzes the failure and may recover from it.
/// </summary>
internal interface IRuntimeActivityAnalyzer
{
    void Initialize(IExecutorRuntime executorRuntime, IActivityContextWrapper context);

    void ActivityInitialize(IActivityContextWrapper activityContext);

    void ApplicationCardStart(string activityInstanceId, IApplicationCardRuntimeData runtimeData);

    void ActivityStart(IRuntimeDataCollectionContext runtimeContext, IActivityData activityData);

    /// <summary>The milliseconds that the analysis took.</summary>
    int ActivityEnd(string activityInstanceId, CancellationToken token);

    Task<int> ActivityEndAsync(string activityInstanceId, CancellationToken token);

    void ActivityFaulted(string activityInstanceId, Exception exception, CancellationToken token);

    /// <summary>Whether the activity is to run again, and the exception to raise instead of the original.</summary>
    Task<ActivityAnalyzerResult> ActivityFaultedAsync(string activityInstanceId, Exception exception, CancellationToken token);

    Task FindTargetEndAsync(string activityInstanceId, ITargetAnchorable target, ISearchResult result, bool onlySaveResult, CancellationToken token);

    void SetSecondaryTarget(string activityInstanceId, ITargetAnchorable target);

    void RemoveCollectedData(string activityInstanceId);

    Task FlushAsync(CancellationToken token);
}
