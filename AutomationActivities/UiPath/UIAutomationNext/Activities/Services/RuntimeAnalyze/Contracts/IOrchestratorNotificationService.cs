using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    internal interface IOrchestratorNotificationService
    {
        /// <summary>
        /// Notify Orchestrator that the recovery process has been triggered.
        /// </summary>
        Task<bool> NotifyRecovery(ActivityRuntimeCollectedData runtimeCollectedData, CancellationToken token);
    }
}
