/*
 * Declares an internal record that inherits A4RStrategyBaseConfig unchanged and adds no members.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record ExternalNormalAppCoversTargetConfig : A4RStrategyBaseConfig;
