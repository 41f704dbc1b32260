/*
 * Flags attached to strategy identifier fields and read by the filter in GetStrategyIdentifiers;
 * every flag defaults to false.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
internal class StrategyInformationAttribute : Attribute
{
    public bool DesignTimeApplicable { get; set; }

    public bool IsAlternativeTarget { get; set; }

    public bool IsHidden { get; set; }
}
