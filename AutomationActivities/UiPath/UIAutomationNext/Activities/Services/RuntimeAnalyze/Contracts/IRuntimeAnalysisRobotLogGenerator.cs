/*
 * Contract that supplies the Orchestrator runtime analysis config and turns one activity's
 * collected runtime data into a sequence of summary robot log entries.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    internal interface IRuntimeAnalysisRobotLogGenerator
    {
        Task<RuntimeAnalysisOrchestratorConfig> GetConfig();

        IEnumerable<RuntimeAnalysisRobotLog> GetSummaryLog(ActivityRuntimeCollectedData collectedData);
    }
}
