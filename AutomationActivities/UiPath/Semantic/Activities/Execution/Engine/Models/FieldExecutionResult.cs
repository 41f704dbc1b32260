/*
 * Records one field's values at each stage of execution, from the raw source value to the value
 * read back after execution. The JsonProperty attributes fix the serialized names, which differ
 * from the property names. Most properties are init-only, but ValueState can be changed after
 * construction.
 */
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Models;

internal record FieldExecutionResult
{
    [Newtonsoft.Json.JsonProperty("BeforeTransformationValue")]
    public string? SourceRawValue { get; init; }

    [Newtonsoft.Json.JsonProperty("AfterTransformationValue")]
    public string? SourceValue { get; init; }

    [Newtonsoft.Json.JsonProperty("BeforeExecutionValue")]
    public string? InitialTargetValue { get; init; }

    [Newtonsoft.Json.JsonProperty("InferredValue")]
    public string? SemanticTargetValue { get; init; }

    [Newtonsoft.Json.JsonProperty("AfterExecutionValue")]
    public FieldValueDetails? TargetValue { get; init; }

    public ValueState ValueState { get; set; }

    public int RetryCount { get; init; }

    /// <summary>
    /// Each factory sets only TargetValue, to a failed FieldValueDetails carrying the given
    /// FieldState. All other values stay null and RetryCount stays 0.
    /// </summary>
    public static FieldExecutionResult Unknown() => new()
    {
        TargetValue = FieldValueDetails.Failed(FieldState.Unknown)
    };

    public static FieldExecutionResult FieldMissing() => new()
    {
        TargetValue = FieldValueDetails.Failed(FieldState.Missing)
    };

    public static FieldExecutionResult NotExecuted() => new()
    {
        TargetValue = FieldValueDetails.Failed(FieldState.NotExecuted)
    };
}
