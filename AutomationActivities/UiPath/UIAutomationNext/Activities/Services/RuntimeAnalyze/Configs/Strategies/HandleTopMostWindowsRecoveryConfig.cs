
/*
 * Top-most window recovery config that adds nothing beyond A4RStrategyBaseConfig.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;

internal record HandleTopMostWindowsRecoveryConfig : A4RStrategyBaseConfig
{
}
