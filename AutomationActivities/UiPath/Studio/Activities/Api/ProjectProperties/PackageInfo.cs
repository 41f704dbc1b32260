using System;
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ProjectProperties;

/// <summary>
/// Data returned from project.json regarding a single package dependency.
/// </summary>
[FeatureRequirement(Constants.ProjectDependenciesV1)]
public sealed class PackageInfo
{
    /// <summary>
    /// The unique name of the package.
    /// </summary>
    public string PackageId { get; set; } = string.Empty;

    /// <summary>
    /// The version of the package.
    /// </summary>
    public string Version { get; set; } = string.Empty;

    /// <summary>
    /// The non activity (library) dependencies of the package
    /// </summary>
    public IReadOnlyList<string> Dependencies { get; set; } = Array.Empty<string>();

    /// <summary>
    /// The list of assembly names that make up the package, excludes auto-generated assemblies (workflows/activities/etc).
    /// </summary>
    public IReadOnlyList<string> Assemblies { get; set; } = Array.Empty<string>();
}
