using System;
using System.Threading.Tasks;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Activities;

/// <summary>
/// Represents an activity factory search result.
/// </summary>
[FeatureRequirement("ActivityFactorySearchServiceV1")]
public sealed class SearchActivityFactoryResult
{
    /// <summary>
    /// Gets or sets the activity factory <see cref="System.Func{Activity}" /> used to create a concrete instance of an activity.
    /// </summary>
    public Func<Task<object>> Create { get; set; }

    /// <summary>
    /// Gets or sets the resolved type of the created instance of the result.
    /// </summary>
    public Type ResolvedType { get; set; }

    /// <summary>
    /// Gets or sets the payload used to find the creator function individually, not in batch.
    /// </summary>
    public string Payload { get; set; }

    /// <summary>
    /// Gets or sets an identifier that is used to indicate the the status of the request. If it is resolved with error this can be <see cref="ErrorCodeType" />.
    /// </summary>
    public string StatusCode { get; set; }
}
