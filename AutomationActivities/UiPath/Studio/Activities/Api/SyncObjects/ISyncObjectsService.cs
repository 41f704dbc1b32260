using System.Threading.Tasks;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.SyncObjects
{
    /// <summary>
    /// The wizard creates the Sync Objects component when the project does not have one yet.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.SyncObjectsV2)]
    public interface ISyncObjectsService
    {
        /// <summary>
        /// Shows the sync objects wizard.
        /// The wizard will automatically create the Sync Objects component to the project if it does not exist already.
        /// </summary>
        /// <param name="args">The arguments used to customize the wizard appearance and behavior.</param>
        /// <returns>A task that represents the result of the wizard execution.</returns>
        Task<SyncObjectsShowWizardResult> ShowWizard(SyncObjectsShowWizardArgs args);
    }
}
