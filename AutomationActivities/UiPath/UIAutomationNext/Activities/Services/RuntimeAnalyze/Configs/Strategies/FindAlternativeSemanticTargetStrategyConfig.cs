/*
 * Declares an internal record that inherits A4RStrategyBaseConfig without adding any members, so
 * only its type sets it apart.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record FindAlternativeSemanticTargetStrategyConfig : A4RStrategyBaseConfig;
