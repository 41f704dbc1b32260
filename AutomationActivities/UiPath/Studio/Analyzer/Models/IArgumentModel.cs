/*
 * Argument view that joins the variable, member and expression models and adds a direction and a
 * nullable required flag.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    public interface IArgumentModel : IVariableModel, IMemberModel, IExpressionModel
    {
        ArgumentDirection Direction { get; set; }

        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV19)]
        bool? IsRequired { get; }
    }
}
