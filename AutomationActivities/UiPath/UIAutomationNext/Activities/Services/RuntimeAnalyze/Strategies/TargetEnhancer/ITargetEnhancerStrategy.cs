using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.TargetEnhancer;

internal interface ITargetEnhancerStrategy
{
    /// <summary>
    /// Update a recovered target to follow some policy, and give stronger anchors for consistent working.
    /// </summary>
    Task<bool> EnhanceStrategy(EnhancementStrategyRequest strategyRequest);
}
