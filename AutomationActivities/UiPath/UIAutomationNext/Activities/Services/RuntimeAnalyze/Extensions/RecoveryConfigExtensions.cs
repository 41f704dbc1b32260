/*
 * Decides whether target recovery runs. The config must enable it, since a null flag counts as
 * false, and the healing agent behavior must be exactly Enabled.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class RecoveryConfigExtensions
{
    public static bool IsOrchestratorRecoveryEnabled(this RecoveryConfig config) => config.Enabled ?? false;

    public static bool IsRecoveryEnabled(this RecoveryConfig config,
        IRuntimeDataCollectionContext dataContext,
        IApplicationCardRuntimeData? applicationCardRuntimeData)
    {
        if (!config.IsOrchestratorRecoveryEnabled())
            return false;

        // Unlike analysis, AnalyzeOnly does not allow recovery, because it would change the
        // target.
        return dataContext.HealingAgentBehavior == NHealingAgentBehavior.Enabled;
    }
}
