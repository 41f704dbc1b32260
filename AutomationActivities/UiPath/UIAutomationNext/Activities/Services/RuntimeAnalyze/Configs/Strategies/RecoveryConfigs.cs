
/*
 * Declares four strategy configs that add no members, taking Name and default-true Enabled from
 * the base.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies
{
    internal record BrowserHtmlPopupConfig : A4RStrategyBaseConfig;
    internal record BrowserNativePopupConfig : A4RStrategyBaseConfig;
    internal record ApplicationIsMinimizedConfig : A4RStrategyBaseConfig;
    internal record AppBehindOtherRecoveryConfig : A4RStrategyBaseConfig;

}
