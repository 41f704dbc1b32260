using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    /// <summary>
    /// HasLiteralExpression is nullable and exists only from WorkflowAnalyzerV12.
    /// </summary>
    public interface IMemberModel
    {
        /// <summary>
        /// Note that this property contains the value of the Display Name of the member.
        /// </summary>
        string DisplayName { get; }

        string Type { get; }
        string DefinedExpression { get; }

        [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV12)]
        bool? HasLiteralExpression { get; }
    }
}
