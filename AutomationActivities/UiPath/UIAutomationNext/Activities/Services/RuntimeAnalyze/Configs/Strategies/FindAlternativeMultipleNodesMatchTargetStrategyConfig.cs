/*
 * Record extending A4RStrategyBaseConfig with two init-only settings, a minimum score that
 * defaults to 0.95 and a result count that defaults to 5.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record FindAlternativeMultipleNodesMatchTargetStrategyConfig : A4RStrategyBaseConfig
{
    public double DriverMinScore { get; init; } = 0.95;
    public int MaxNoOfResults { get; init; } = 5;
}
