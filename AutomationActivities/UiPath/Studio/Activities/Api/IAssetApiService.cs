#nullable disable
using System.Collections.Generic;
using System.Threading.Tasks;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api;

/// <summary>
/// Provides access to the orchestrator asset specific operations.
/// </summary>
[FeatureRequirement("OrchestratorApiV1")]
public interface IAssetApiService
{
    /// <summary>
    /// Gets a list of the asset names for the specified folder in the given orchestrator instance.
    /// The amount of data is limited by <paramref name="top"/>.
    /// </summary>
    /// <param name="top">The amount of data.</param>
    /// <param name="folder">The folder for which the operation is carried out.</param>
    /// <returns>A list of the asset names.</returns>
    Task<IEnumerable<string>> GetAssets(int top, string folder = default);

    /// <summary>
    /// Gets a list of the asset names for the specified folder in the given orchestrator instance.
    /// </summary>
    /// <param name="requestParameters">Parameters used to do the call.</param>
    /// <param name="folder">The folder for which the operation is carried out.</param>
    /// <returns>A list of the asset names.</returns>
    Task<IEnumerable<string>> GetAssets(AssetRequestParameters requestParameters, string folder = default);

    /// <summary>
    /// Gets a list of asset folder names from the given orchestrator instance.
    /// The amount of data is limited by <paramref name="top"/>.
    /// </summary>
    /// <param name="top">The amount of data.</param>
    /// <returns>A list of asset folder names.</returns>
    Task<IEnumerable<string>> GetAssetFolders(int top);
}
