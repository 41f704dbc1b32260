/*
 * Immutable after initialization: whether the entitlement is set, plus its metadata as a JSON
 * string.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Licensing;

[FeatureRequirement("EntitlementsServicev1")]
public sealed class Entitlement
{
    public bool IsSet { get; init; }
    public string MetadataJson { get; init; }
}
