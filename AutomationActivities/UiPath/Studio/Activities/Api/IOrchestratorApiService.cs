#nullable disable
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api;

/// <summary>
/// Serves as a container for the orchestrator api operations.
/// </summary>
[FeatureRequirement("OrchestratorApiV1")]
public interface IOrchestratorApiService
{
    /// <summary>
    /// Gets the asset specific service.
    /// </summary>
    [FeatureRequirement("OrchestratorApiV1")]
    IAssetApiService AssetApiService { get; }
}
