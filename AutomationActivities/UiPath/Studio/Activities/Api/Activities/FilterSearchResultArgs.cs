using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Activities;

/// <summary>
/// Represents data required to filter an activity factory search result.
/// </summary>
[FeatureRequirement("ActivityFactorySearchServiceV1")]
public sealed class FilterSearchResultArgs
{
    /// <summary>
    /// Gets or sets the full qualified name of the continer in which the activity is located. If this is empty, the activity was matched because of it's own name. 
    /// </summary>
    public string AssemblyQualifiedName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the list of tags.
    /// </summary>
    public string[] Tags { get; set; } = Array.Empty<string>();
}
