/*
 * Tree of expression holders: GetExpressions yields this element's expressions, and
 * GetChildExpressionContainers yields the nested holders to walk.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    [FeatureRequirement(FeaturesSupport.WorkflowAnalyzerV7)]
    public interface IExpressionContainer : IWorkflowElement
    {
        IEnumerable<IExpressionModel> GetExpressions();

        IEnumerable<IExpressionContainer> GetChildExpressionContainers();
    }
}
