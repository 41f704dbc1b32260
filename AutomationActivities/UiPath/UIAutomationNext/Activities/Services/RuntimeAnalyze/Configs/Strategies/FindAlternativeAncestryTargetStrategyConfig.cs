/*
 * Declares an internal record over A4RStrategyBaseConfig that adds nothing, so its settings are
 * exactly the inherited ones.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record FindAlternativeAncestryTargetStrategyConfig : A4RStrategyBaseConfig;
