using System;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Locations;

namespace UiPath.Studio.Activities.Api.Workflow
{
    /// <summary>
    /// All paths are relative to the project. Members beyond V1 need the feature level shown on
    /// each.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.WorkflowOperationsV1)]
    public interface IWorkflowOperationsService
    {
        /// <summary>
        /// Try to open the workflow file with the specified path.
        /// </summary>
        /// <param name="workflowRelativePath">Relative path of the workflow file to open. If the file doesn't exist, the method will return false.</param>
        /// <returns>False if the workflow file is not found, otherwise True.</returns>
        Task<bool> TryOpenAsync(string workflowRelativePath);
        
        /// <summary>
        /// Get all project workflow files paths. Includes all workflows, like Main.xaml, and
        /// workflow files in all libraries and version control packages.
        /// </summary>
        /// <returns>The relative path of all workflows.</returns>
        Task<IEnumerable<string>> GetWorkflowsFilePathsAsync();

        /// <summary>
        /// Get all the Argument objects for the file at the specified path.
        /// If there is no xaml file at workflowRelativePath, no Arguments will be returned.
        /// </summary>
        /// <param name="workflowRelativePath">The relative path of the workflow, for which we want to obtain the arguments.</param>
        /// <returns>All the Arguments in the workflow. Empty enumerable if no Arguments in the workflow or workflow file does not exist.</returns>
        Task<IEnumerable<ArgumentInfo>> GetArgumentsAsync(string workflowRelativePath);

        /// <summary>
        /// Specify the method called when a file from active project is changed.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.WorkflowOperationsV2)]
        Func<Dictionary<string, object>, Task> OnWorkflowFileChanged { get; set; }

        /// <summary>
        /// Highlights an activity by its activity identifier.
        /// Notice: Only ActivityId.Id will be used to highlight the activity, for the moment.
        /// </summary>
        /// <param name="workflowRelativePath">The relative path of the workflow, where the activity resides in.</param>
        /// <param name="activityIdRef">The identifier of the activity to be highlighted.</param>
        [FeatureRequirement(FeaturesSupport.WorkflowOperationsV3)]
        Task HighlightActivityByIdRef(string workflowRelativePath, string activityIdRef);

        /// <summary>
        /// Gets the model item for an activity by its activity identifier.
        /// </summary>
        /// <param name="workflowRelativePath">The relative path of the workflow, where the activity resides in.</param>
        /// <param name="activityIdRef">The identifier of the activity.</param>
        [FeatureRequirement(FeaturesSupport.WorkflowOperationsV3)]
        Task<ModelItem> GetModelItemByIdRef(string workflowRelativePath, string activityIdRef);
    }
}
