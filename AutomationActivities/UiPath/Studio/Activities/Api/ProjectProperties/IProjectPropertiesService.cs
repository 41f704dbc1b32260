using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ProjectProperties
{
    /// <summary>
    /// Each getter needs the feature level shown on it. GetExpressionLanguage returns an int that
    /// maps to ExpressionLanguage.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.ProjectPropertiesV1)]
    public interface IProjectPropertiesService
    {
        /// <summary>
        /// Gets the expression language.
        /// <see cref="ExpressionLanguage"/>
        /// </summary>
        /// <returns>The currently used expression language.</returns>
        int GetExpressionLanguage();

        /// <summary>
        /// Gets the project directory.
        /// </summary>
        /// <returns>The project directory.</returns>
        string GetProjectDirectory();

        /// <summary>
        /// Gets the project name.
        /// </summary>
        /// <returns>The project name.</returns>
        [FeatureRequirement(FeaturesSupport.ProjectPropertiesV3)]
        string GetProjectName();

        /// <summary>
        /// Gets the target framework.
        /// </summary>
        /// <returns>The target framework.</returns>
        [FeatureRequirement("ProjectPropertiesV2")]
        string GetTargetFramework();

        /// <summary>
        /// Gets the project identifier.
        /// This id is used in addition to the project name to store project-specific user settings.
        /// </summary>
        /// <returns>The project identifier.</returns>
        [FeatureRequirement(FeaturesSupport.ProjectPropertiesV4)]
        string GetProjectId();

        /// <summary>
        /// Gets the project type as string.
        /// <see cref="ProjectTypeConstants"/>
        /// </summary>
        /// <returns>The currently used project type.</returns>
        [FeatureRequirement(FeaturesSupport.ProjectPropertiesV5)]
        string GetProjectType();
    }
}
