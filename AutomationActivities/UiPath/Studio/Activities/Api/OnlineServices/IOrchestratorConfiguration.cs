using System;
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.OnlineServices
{
    /// <summary>
    /// Dispose the returned registration to stop receiving notifications. Until it is disposed, the
    /// observer remains referenced.
    /// </summary>
    [FeatureRequirement("OnlineServicesConfigurationv1")]
    public interface IOrchestratorConfiguration
    {
        /// <summary>
        /// Gets the tenant identifier.
        /// </summary>
        string TenantId { get; }

        /// <summary>
        /// Gets the organization identifier.
        /// </summary>
        string OrganizationId { get; }

        /// <summary>
        /// Gets the robot type.
        /// </summary>
        string RobotType { get; }

        /// <summary>
        /// Gets the extended settings.
        /// </summary>
        IReadOnlyDictionary<string, string> ExtendedSettings { get; }

        /// <summary>
        /// Registers an observer for changes to the Orchestrator configuration.
        /// </summary>
        /// <param name="observer">The method to invoke on configuration change.</param>
        /// <returns>The observer registration.</returns>
        IDisposable RegisterConfigurationChangedObserver(OrchestratorConfigurationChangedObserver observer);
    }
}
