/*
 * Holds a caller-set parameterless callback for Studio Web configuration changes; Callback
 * defaults to null.
 */
using System;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.OnlineServices
{
    [FeatureRequirement(Constants.OnlineServicesConfigurationv1)]
    public sealed class StudioWebConfigurationChangedObserver
    {
        public Action Callback { get; set; }
    }
}
