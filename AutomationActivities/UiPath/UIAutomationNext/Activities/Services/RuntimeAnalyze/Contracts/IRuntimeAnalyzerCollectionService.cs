/*
 * Contract for collected activity runtime data: it takes an activity context in Initialize, sends
 * data (optionally forcing Orchestrator upload), sends to Orchestrator reporting success, and
 * flushes pending work.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    internal interface IRuntimeAnalyzerCollectionService
    {
        void Initialize(IActivityContextWrapper activityContext);

        Task SendAsync(ActivityRuntimeCollectedData collectedData, bool forceOrchestratorUpload, CancellationToken token);

        Task<bool> SendToOrchestratorAsync(ActivityRuntimeCollectedData collectedData, CancellationToken token);

        Task FlushAsync(CancellationToken token);
    }
}
