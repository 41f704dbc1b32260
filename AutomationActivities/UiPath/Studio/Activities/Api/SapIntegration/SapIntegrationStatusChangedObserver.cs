/*
 * Holds a callback taking a bool for SAP integration status changes; Callback defaults to null.
 */
using System;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.SapIntegration
{
    [FeatureRequirement("SapIntegrationv1")]
    public sealed class SapIntegrationStatusChangedObserver
    {
        public Action<bool> Callback { get; set; }
    }
}
