/*
 * Declares an internal record derived from A4RStrategyBaseConfig with no added members, carrying
 * only the inherited settings.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record FindAlternativeDisappearedTargetStrategyConfig : A4RStrategyBaseConfig;
