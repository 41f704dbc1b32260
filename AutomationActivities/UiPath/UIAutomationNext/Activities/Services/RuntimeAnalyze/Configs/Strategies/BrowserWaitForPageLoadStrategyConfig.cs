/*
 * Record extending A4RStrategyBaseConfig with one init-only string setting, ReadyState, which
 * defaults to "readyState" unless set when the record is built.
 */
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record BrowserWaitForPageLoadStrategyConfig : A4RStrategyBaseConfig
{
    public string ReadyState { get; init; } = "readyState";
}
