/*
 * Internal record derived from A4RStrategyBaseConfig that adds no members, so it is set up only
 * through inherited settings.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record ClosePopupRecoveryConfig : A4RStrategyBaseConfig;
