using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageManagement;

/// <summary>
/// Modifies package management install.
/// </summary>
[FeatureRequirement(Constants.PackageManagementServiceV1)]
public sealed class PackageInstallRequest
{
    /// <summary>
    /// Gets or sets the id of the target package.
    /// </summary>
    public string PackageId { get; set; }

    /// <summary>
    /// Gets or sets the version of the target package.
    /// </summary>
    public string PackageVersion { get; set; }

    /// <summary>
    /// Gets or sets if pre release package should be considered.
    /// </summary>
    public bool IncludePreRelease { get; set; }
}
