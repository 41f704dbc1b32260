/*
 * Converts between the parent and child healing agent behavior enums. It also resolves a child's
 * ResolveFromParent setting against the application card's runtime data.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class NHealingAgentBehaviorExtensions
{
    /// <summary>
    /// Only Enabled, DoNotUpdateTarget and AnalyzeOnly have child counterparts. Any other value
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public static NChildHealingAgentBehavior ToChildHealingAgentBehavior(this NHealingAgentBehavior behavior)
    {
        return behavior switch
        {
            NHealingAgentBehavior.Enabled => NChildHealingAgentBehavior.Enabled,
            NHealingAgentBehavior.DoNotUpdateTarget => NChildHealingAgentBehavior.DoNotUpdateTarget,
            NHealingAgentBehavior.AnalyzeOnly => NChildHealingAgentBehavior.AnalyzeOnly,
            _ => throw new ArgumentOutOfRangeException(nameof(behavior), behavior, null)
        };
    }

    /// <summary>
    /// ResolveFromParent has no arm here and throws, so callers must resolve it first.
    /// </summary>
    public static NHealingAgentBehavior ToHealingAgentBehavior(this NChildHealingAgentBehavior behavior)
    {
        return behavior switch
        {
            NChildHealingAgentBehavior.Enabled => NHealingAgentBehavior.Enabled,
            NChildHealingAgentBehavior.DoNotUpdateTarget => NHealingAgentBehavior.DoNotUpdateTarget,
            NChildHealingAgentBehavior.AnalyzeOnly => NHealingAgentBehavior.AnalyzeOnly,
            _ => throw new ArgumentOutOfRangeException(nameof(behavior), behavior, null)
        };
    }

    public static NHealingAgentBehavior ResolveChildHealingAgentBehavior(
        this NChildHealingAgentBehavior behavior,
        IApplicationCardRuntimeData? runtimeData)
    {
        // Handles ResolveFromParent before conversion, because ToHealingAgentBehavior would throw
        // for it.
        if (behavior is not NChildHealingAgentBehavior.ResolveFromParent)
        {
            return behavior.ToHealingAgentBehavior();
        }

        // With no runtime data, or no behavior on it, the child defaults to Enabled.
        return runtimeData?.HealingAgentBehavior ?? NHealingAgentBehavior.Enabled;
    }
}
