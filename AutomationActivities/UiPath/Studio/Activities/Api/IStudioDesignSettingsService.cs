using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api;

/// <summary>
/// Provides access to Studio Client related properties
/// </summary>
[FeatureRequirement("StudioDesignSettingsV1")]
public interface IStudioDesignSettingsService
{
    /// <summary>
    /// Gets whether Modern Behavior was enabled in Studio.
    /// </summary>
    bool ModernBehavior { get; }

    /// <summary>
    /// Gets if Studio is using connection service.
    /// <c>Null</c> if Studio is not setup to support this functionality.
    /// </summary>
    [FeatureRequirement("StudioDesignSettingsV2")]
    bool? UseConnectionService { get; }

    /// <summary>
    /// The name of the host Studio.
    /// </summary>
    [FeatureRequirement("StudioDesignSettingsV3")]
    string Name { get; }

    /// <summary>
    /// The version of the host Studio.
    /// </summary>
    [FeatureRequirement("StudioDesignSettingsV3")]
    Version Version { get; }

    /// <summary>
    /// The active profile of the host Studio.
    /// </summary>
    [FeatureRequirement("StudioDesignSettingsV4")]
    string Profile { get; }
}
