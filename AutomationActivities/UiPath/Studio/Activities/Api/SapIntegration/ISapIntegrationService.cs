using System;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.SapIntegration
{
    /// <summary>
    /// IsActive changes over time, so register an observer rather than polling it.
    /// </summary>
    [FeatureRequirement("SapIntegrationv1")]
    public interface ISapIntegrationService
    {
        /// <summary>
        /// Gets a value indicating whether the SAP Integration is active.
        /// Set to <b>True</b> when a scripting connection to the SAP Server is made,
        /// otherwise set to <b>False</b>
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Register an observer to be notified when the SAP Integration status is changed.
        /// </summary>
        /// <param name="observer">The method to invoke on SAP status change.</param>
        /// <returns>The observer registration.</returns>
        IDisposable RegisterStatusChangedObserver(SapIntegrationStatusChangedObserver observer);
    }
}
