/*
 * Declares an internal record that derives from A4RStrategyBaseConfig and adds no members of its
 * own.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record BrowserWaitForPageLoadRecoveryConfig : A4RStrategyBaseConfig;
