/*
 * Record extending A4RStrategyBaseConfig with two init-only flags, ResponsiveTargetEnabled and
 * GeometryChangeEnabled, both true unless set otherwise.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record FindAlternativeResponsiveOrGeometricTargetStrategyConfig : A4RStrategyBaseConfig
{
    public bool ResponsiveTargetEnabled { get; init; } = true;
    public bool GeometryChangeEnabled { get; init; } = true;
}
