/*
 * Holds a caller-set parameterless callback for Orchestrator configuration changes; Callback
 * defaults to null.
 */
using System;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.OnlineServices
{
    [FeatureRequirement(Constants.OnlineServicesConfigurationv1)]
    public sealed class OrchestratorConfigurationChangedObserver
    {
        public Action Callback { get; set; }
    }
}
