/*
 * Carries optional busy-state settings: a nullable mode, a status text, a cancellation source and
 * tags, in a record with value-based equality.
 */
using System.Threading;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.BusyService;

[FeatureRequirement("BusyServiceV2")]
public sealed record ApiBusyArgs
{
    public ApiBusyMode? Mode { get; set; }
    public string Status { get; set; }
    public CancellationTokenSource CancellationSource { get; set; }
    public string[] Tags { get; set; }
}
