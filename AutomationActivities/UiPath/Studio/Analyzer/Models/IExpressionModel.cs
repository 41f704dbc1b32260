/*
 * A member with an expression plus a settable default value text.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV7)]
    public interface IExpressionModel : IMemberModel
    {
        string DefaultValue { get; set; }
    }
}
