
/*
 * Close-match config: FuzzyMinScore defaults to 0.5 and FuzzyMaxOptions to 3.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;

internal record GenerateCloseMatchesStrategyConfig : A4RStrategyBaseConfig
{
    public double FuzzyMinScore { get; init; } = 0.5;

    public int FuzzyMaxOptions { get; init; } = 3;
}
