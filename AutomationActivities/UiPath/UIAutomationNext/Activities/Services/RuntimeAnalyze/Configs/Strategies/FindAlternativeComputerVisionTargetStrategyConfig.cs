/*
 * Internal record that inherits A4RStrategyBaseConfig and declares no members, so it is configured
 * only through the base settings.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record FindAlternativeComputerVisionTargetStrategyConfig : A4RStrategyBaseConfig;
