/*
 * Serializable form of one mapping that stores element keys instead of element objects. The Ignore
 * handling omits a null Transformation, a null DateFormat and a false IsDisabled from the written
 * JSON.
 */
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models;

internal class SchemaMatchingElementPersistence
{
    public string TargetKey { get; init; }
    public string SourceKey { get; init; }
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public string Transformation { get; init; }
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public string DateFormat { get; init; }
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public bool IsDisabled { get; init; }
}
