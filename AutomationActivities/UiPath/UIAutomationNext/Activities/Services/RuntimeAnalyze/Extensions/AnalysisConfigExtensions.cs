/*
 * Decides whether runtime analysis runs. The config's Enabled flag must be true (null counts as
 * false), and the healing agent behavior must be Enabled or AnalyzeOnly.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class AnalysisConfigExtensions
{
    public static bool IsAnalysisEnabled(this AnalysisConfig config,
        IRuntimeDataCollectionContext dataContext,
        IApplicationCardRuntimeData? applicationCardRuntimeData)
    {
        bool isOrchestratorAnalysisEnabled = config.IsOrchestratorAnalysisEnabled();
        if (!isOrchestratorAnalysisEnabled)
            return false;
        // DoNotUpdateTarget, or any other behavior, turns analysis off even when the config
        // enables it.
        return dataContext.HealingAgentBehavior is NHealingAgentBehavior.Enabled
            or NHealingAgentBehavior.AnalyzeOnly;
    }

    public static bool IsOrchestratorAnalysisEnabled(this AnalysisConfig config)
        => config.Enabled ?? false;
}
