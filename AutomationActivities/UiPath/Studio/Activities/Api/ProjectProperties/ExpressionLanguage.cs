/*
 * Expression languages; IProjectPropertiesService.GetExpressionLanguage returns these values as a
 * plain int.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ProjectProperties
{
    [FeatureRequirement(FeaturesSupport.ProjectPropertiesV1)]
    public enum ExpressionLanguage
    {
        VisualBasic = 0,
        
        CSharp = 1,
    }
}
