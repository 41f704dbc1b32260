using System;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.OnlineServices
{
    /// <summary>
    /// Dispose the returned registration to unsubscribe the observer.
    /// </summary>
    [FeatureRequirement("OnlineServicesConfigurationv1")]
    public interface IStudioWebConfiguration
    {
        /// <summary>
        /// Gets the project identifier.
        /// </summary>
        string ProjectId { get; }
        
        /// <summary>
        /// Registers an observer for changes to the StudioWeb configuration.
        /// </summary>
        /// <param name="observer">The method to invoke on configuration change.</param>
        /// <returns>The observer registration.</returns>
        IDisposable RegisterConfigurationChangedObserver(StudioWebConfigurationChangedObserver observer);
    }
}
