/*
 * NetSuite DOM framework details: the select and input control types.
 */
namespace UiPath.Semantic.Activities.Models;

public record NetSuiteFrameworkInfo : IDOMFrameworkInfo
{
    public NetSuiteSelectType SelectType { get; set; }

    public NetSuiteInputType InputType { get; set; }
}
