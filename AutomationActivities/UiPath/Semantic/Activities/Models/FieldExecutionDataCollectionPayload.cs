/*
 * Pairs an execution id with its field result for JSON; a null result is omitted, but the Guid, a
 * value type, is always written.
 */
using System;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Execution.Engine.Models;

namespace UiPath.Semantic.Activities.Models;

internal class FieldExecutionDataCollectionPayload
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Guid ExecutionId { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public FieldExecutionResult Result { get; set; }
}
