/*
 * Contract for fault recovery: a check of whether a runtime context and its detections can be
 * recovered, and an async recovery that returns a RecoveryResult.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    internal interface IFaultRecovery
    {
        Task<bool> CanRecover(ActivityRuntimeTargetContext runtimeContext, List<DetectionBase> detections);
        Task<RecoveryResult> RecoverAsync(ActivityRuntimeTargetContext runtimeContext, List<DetectionBase> detections, CancellationToken token);
    }
}
