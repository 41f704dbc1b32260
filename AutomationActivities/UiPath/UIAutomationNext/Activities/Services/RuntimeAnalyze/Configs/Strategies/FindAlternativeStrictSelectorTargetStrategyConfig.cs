/*
 * Strategy config that adds nothing beyond A4RStrategyBaseConfig.
 */
using System.Text.Json;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;

internal record FindAlternativeStrictSelectorTargetStrategyConfig : A4RStrategyBaseConfig
{
}
