/*
 * Internal record derived from A4RStrategyBaseConfig with no added members; only its type sets it
 * apart from the other configs.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record DesktopAppModalPopupConfig : A4RStrategyBaseConfig;
