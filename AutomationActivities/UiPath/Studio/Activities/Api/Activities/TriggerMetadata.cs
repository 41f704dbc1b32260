using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Activities;

/// <summary>
/// Contains data related to a trigger.
/// </summary>
[FeatureRequirement("LocalTriggersV1")]
public record TriggerMetadata(string Id, string FriendlyName);

/// <summary>
/// Contains data related to a start triggers.
/// </summary>
[FeatureRequirement("LocalTriggersV1")]
public record StartTriggersMetadata(string FriendlyName);
