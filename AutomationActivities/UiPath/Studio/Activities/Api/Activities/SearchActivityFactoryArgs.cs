using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Activities;

/// <summary>
/// Represents data required to search for an activity factory.
/// </summary>
[FeatureRequirement("ActivityFactorySearchServiceV1")]
public sealed class SearchActivityFactoryArgs
{
    /// <summary>
    /// Gets or sets a function that filters the search result by tags, matching the set of tags specified in the activity factory search request.
    /// </summary>
    public Func<FilterSearchResultArgs, bool> FilterSearchResult { get; set; }

    /// <summary>
    /// Gets or sets the string used to search for activity factories by tags. Only factories with matching tags will be considered.
    /// </summary>
    public string TagsSearchString { get; set; }

    /// <summary>
    /// Gets or sets the string used to search the activity factories.
    /// </summary>
    public string SearchString { get; set; }

    /// <summary>
    /// Gets or sets the activity factory search request.
    /// </summary>
    public string Payload { get; set; }

    /// <summary>
    /// Gets or sets if it is required to search for packages not already in project (specified in the project.json)
    /// </summary>
    public bool PreferInstalledSingleMatch { get; set; }

    /// <summary>
    /// Gets or sets the search result response receiver URI, which is used to communicate the response back to the search activity.
    /// </summary>
    public string ResponseReceiverUri { get; set; }
}
