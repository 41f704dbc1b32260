using System;
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ProjectProperties
{
    /// <summary>
    /// Dispose the returned registration to stop receiving dependency change notifications.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.ProjectDependenciesV1)]
    public interface IProjectDependenciesService
    {
        /// <summary>
        /// Gets the project dependencies.
        /// </summary>
        /// <returns>The project dependencies.</returns>
        IReadOnlyDictionary<string, PackageInfo> GetProjectDependencies();

        /// <summary>
        /// Register an observer to be notified when the project dependencies have changed.
        /// </summary>
        /// <param name="observer">The method to invoke on project dependencies change.</param>
        /// <returns>The observer registration.</returns>
        IDisposable RegisterProjectDependenciesChangedObserver(ProjectDependenciesChangedObserver observer);
    }
}
