/*
 * Wraps an execution payload and an optional base64 target image for Newtonsoft JSON, leaving the
 * image out when null.
 */
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Execution.Engine.Models;

namespace UiPath.Semantic.Activities.Models;
internal class FieldExecutionDataCollection
{
    public FieldExecutionDataCollectionPayload Data { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string TargetImageBase64 { get; set; }
}
