using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api;

/// <summary>
/// Provides access to the organizational settings service.
/// </summary>
[FeatureRequirement("OrganizationalSettingsV1")]
public interface IOrganizationalSettingsService
{
    /// <summary>
    /// Fetches the values of the setting keys requested.
    /// </summary>
    /// <param name="keys">The setting keys to fetch. Wildcards not allowed.</param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>A dict containing all the settings requested. In case of a key where the setting is not defined, the value in the dict will be null.</returns>
    Task<Dictionary<string, object>> GetSettingsAsync(IEnumerable<string> keys, CancellationToken ct = default);
}
