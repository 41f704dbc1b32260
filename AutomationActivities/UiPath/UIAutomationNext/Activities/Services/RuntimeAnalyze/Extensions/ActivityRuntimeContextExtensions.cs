/*
 * Builds an ActivityRuntimeTargetContext snapshot from an ActivityRuntimeContext. The private
 * helpers read the running activity's own target, its recovery info and its verify options. A
 * recovered target, when the activity holds one, takes the place of the original target, while the
 * original is still carried as the failed target and is used to look up the original search
 * result.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class ActivityRuntimeContextExtensions
{  
    /// <summary>
    /// ActivityData.Activity and RuntimeContext must be set, because the activity type and the
    /// input node are read without null checks. Target may be the recovered one, while
    /// FailedTargetAnchorable is always the activity's own target.
    /// </summary>
    public static ActivityRuntimeTargetContext ToActivityRuntimeTargetContext(this ActivityRuntimeContext runtimeData)
    {
        return new ActivityRuntimeTargetContext
        {
            TargetInfo = new RecoveryTargetInfo
            {
                Target = runtimeData.GetRecoveredOrOriginalTarget(),
                SecondaryTarget = runtimeData.SecondaryTarget,
                VerifyTarget = runtimeData.GetVerifyTarget(),
                RecoveredTargetNode = runtimeData.GetRecoveredTarget()?.UiNodeX,
                OriginalSearchResult = runtimeData.GetOriginalSearchResult(),
                RuntimeInputNode = runtimeData.RuntimeContext.InputNode,
                FailedTarget = runtimeData.CollectedData?.FailedTarget,
            },
            RecoveredExternally = runtimeData.GetRecoveredExternally(),
            AnalysisResult = runtimeData.CollectedData?.AnalysisResult,
            ActivityType = runtimeData.ActivityData.Activity.GetType(),
            TargetApp = runtimeData.TargetApp,
            TargetAppNode = runtimeData.TargetAppNode,
            ApplicationRuntimeData = runtimeData.GetAppRuntimeCard(),
            ActivityException = runtimeData.ActivityException,
            ScaleFactor = runtimeData.RuntimeData?.ScaleFactor,
            WorkflowInstanceId = runtimeData.CollectedData?.RuntimeInfo?.WorkflowInstanceId,
            IsRemoteTarget = runtimeData.IsRemoteTarget,
            IsRemoteTargetApp = runtimeData.IsRemoteTargetApp,
            ActivityVariables = runtimeData.CollectedData?.ActivityVariables,
            FailedTargetAnchorable = runtimeData.GetTarget(),
        };
    }

    /// <summary>
    /// Prefers the directly attached runtime data and otherwise falls back to the runtime context
    /// when it implements IRuntimeContext. Returns null when neither source yields a value.
    /// </summary>
    public static IApplicationCardRuntimeData? GetAppRuntimeCard(this ActivityRuntimeContext runtimeData)
    {
        if (runtimeData.RuntimeData != null)
            return runtimeData.RuntimeData;

        return (runtimeData.RuntimeContext as IRuntimeContext)?.ApplicationRuntimeData;
    }

    /// <summary>
    /// Returns the recovered target only for activities implementing IRecoverableTargetBase that
    /// have RecoveryInfo.RecoveredTarget set. Otherwise it returns the activity's own target, which
    /// is null for activities that are not TargetBase.
    /// </summary>
    public static ITargetAnchorable GetRecoveredOrOriginalTarget(this ActivityRuntimeContext runtimeData)
    {
        var activity = runtimeData.ActivityData?.Activity;

        if (activity is IRecoverableTargetBase recoverableActivity && recoverableActivity.RecoveryInfo?.RecoveredTarget != null)
        {
            return recoverableActivity.RecoveryInfo.RecoveredTarget.Target;
        }

        return runtimeData.GetTarget();
    }

    /// <summary>
    /// Returns null unless the activity is recoverable and its recovery info records an external
    /// recovery.
    /// </summary>
    private static RecoveredExternally? GetRecoveredExternally(this ActivityRuntimeContext runtimeData)
    {
        if (runtimeData?.ActivityData?.Activity is IRecoverableTargetBase { RecoveryInfo.RecoveredExternally: not null } recoverableActivity)
        {
            return recoverableActivity.RecoveryInfo.RecoveredExternally;
        }

        return null;
    }

    /// <summary>
    /// Reads the target only from TargetBase activities. Any other activity type, or a missing
    /// target, gives null.
    /// </summary>
    private static ITargetAnchorable? GetTarget(this ActivityRuntimeContext runtimeData)
    {
        var activity = runtimeData?.ActivityData?.Activity;

        if (activity is not TargetBase targetAnchorable || targetAnchorable.Target is null)
        {
            return null;
        }

        return targetAnchorable.Target;
    }

    /// <summary>
    /// Yields the whole RecoveredTarget record, whose UiNodeX is passed into the snapshot as the
    /// recovered node.
    /// </summary>
    private static RecoveredTarget? GetRecoveredTarget(this ActivityRuntimeContext runtimeData)
    {
        var activity = runtimeData?.ActivityData?.Activity;

        if (activity is not IRecoverableTargetBase recoverableActivity || recoverableActivity.RecoveryInfo?.RecoveredTarget == null)
        {
            return null;
        }

        return recoverableActivity.RecoveryInfo.RecoveredTarget;
    }

    /// <summary>
    /// The search-result map is keyed by the activity's original target, not the recovered one.
    /// </summary>
    private static ISearchResult? GetOriginalSearchResult(this ActivityRuntimeContext runtimeData)
    {
        ITargetAnchorable? target = runtimeData.GetTarget();

        if (target == null) return null;

        // When the key is absent, TryGetValue leaves result at its default of null, so null is
        // returned.
        runtimeData.TargetSearchResults.TryGetValue(target, out ISearchResult? result);
        return result;
    }

    /// <summary>
    /// Only activities implementing IVerifyExecutionActivity have a verify target. For them it is
    /// null when VerifyOptions or its target is unset.
    /// </summary>
    private static ITargetAnchorable? GetVerifyTarget(this ActivityRuntimeContext runtimeData)
    {
        var activity = runtimeData.ActivityData?.Activity;

        if (activity is not IVerifyExecutionActivity verifyActivity)
        {
            return null;
        }

        return verifyActivity.VerifyOptions?.Target;
    }
}
