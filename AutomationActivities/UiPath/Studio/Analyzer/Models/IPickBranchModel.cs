/*
 * One Pick branch: its trigger activity, its action activity and its parent, which needs analyzer
 * V7.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    public interface IPickBranchModel : IExpressionContainer, IVariableContainer
    {
        IActivityModel Trigger { get; }
        IActivityModel Action { get; }

        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV7)]
        IActivityModel Parent { get; }
    }
}
