/*
 * Project type strings returned by IProjectPropertiesService.GetProjectType; each value equals its
 * field name.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ProjectProperties
{
    [FeatureRequirement(FeaturesSupport.ProjectPropertiesV5)]
    public static class ProjectTypeConstants
    {
        public const string Process = nameof(Process);
        public const string Library = nameof(Library);
        public const string Tests = nameof(Tests);
    }
}
