namespace UiPath.Studio.Activities.Api.MigrateProject
{
    using System.Threading.Tasks;
    using UiPath.Api.Attributes;
    
    /// <summary>
    /// Provides project migrations capabilities.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.MigrateProjectServiceV1)]
    public interface IMigrateProjectService
    {
        /// <summary>
        /// Migrates the current project to the latest version of the project model supported by the application running the activity and notifies designer through the resulting task.
        /// </summary>
        /// <param name="migrateReason">The reason of the migration which is displayed in the migrate dialog.</param>
        /// <returns>A task that represents the asynchronous operation and the migrate result. If true the migration was a success, else false.</returns>
        Task<bool> MigrateProject(string migrateReason);
    }
}
