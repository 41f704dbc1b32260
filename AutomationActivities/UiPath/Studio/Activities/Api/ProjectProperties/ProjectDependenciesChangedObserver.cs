/*
 * Holds a caller-set parameterless callback for project dependency changes; Callback defaults to
 * null.
 */
using System;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ProjectProperties;

[FeatureRequirement(Constants.ProjectDependenciesV1)]
public sealed class ProjectDependenciesChangedObserver
{
    public Action Callback { get; set; }
}
