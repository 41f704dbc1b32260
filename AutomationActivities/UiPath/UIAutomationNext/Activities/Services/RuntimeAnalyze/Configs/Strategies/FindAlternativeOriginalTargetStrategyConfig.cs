/*
 * Internal record derived from A4RStrategyBaseConfig with no members of its own, so it holds only
 * the inherited settings.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record FindAlternativeOriginalTargetStrategyConfig : A4RStrategyBaseConfig;
