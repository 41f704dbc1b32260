using System.Threading.Tasks;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api;

/// <summary>
/// Provides access to the orchestrator folder service.
/// </summary>
[FeatureRequirement("OrchestratorFolderServiceV1")]
public interface IOrchestratorFolderService
{
    /// <summary>
    /// Gets the current orchestrator folder id.
    /// </summary>
    /// <returns>The current orchestrator folder id. If no folder is selected, the result will be null.</returns>
    Task<long?> GetCurrentOrchestratorFolderId();
}
