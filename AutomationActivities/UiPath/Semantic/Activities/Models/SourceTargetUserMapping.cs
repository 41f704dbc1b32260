/*
 * Holds one user-chosen source-to-target mapping with an optional new target. Each setter
 * lowercases its value with the invariant culture, so comparisons against other lowercased keys
 * match. A null value stays null, and the JSON names are lowercase.
 */
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models;
internal record SourceTargetUserMapping
{
    private string _source;
    private string _target;
    private string _newTarget;

    [JsonProperty("source")]
    public string Source
    {
        get => _source;
        #pragma warning disable CA1308
        set => _source = value?.ToLowerInvariant();
    }

    [JsonProperty("target")]
    public string Target
    {
        get => _target;
        set => _target = value?.ToLowerInvariant();
    }

    [JsonProperty("newTarget")]
    public string NewTarget
    {
        get => _newTarget;
        set => _newTarget = value?.ToLowerInvariant();
    }
}
