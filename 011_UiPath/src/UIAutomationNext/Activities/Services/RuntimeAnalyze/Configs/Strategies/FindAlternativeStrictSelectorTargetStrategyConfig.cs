using System.Text.Json;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Abstractions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;

/// <summary>
/// Carries only the settings inherited from the base strategy config.
/// </summary>
internal record FindAlternativeStrictSelectorTargetStrategyConfig : A4RStrategyBaseConfig
{
}
