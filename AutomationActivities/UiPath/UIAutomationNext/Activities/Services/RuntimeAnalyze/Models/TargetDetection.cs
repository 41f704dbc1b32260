/*
 * Models a target detection. It holds serializable DTOs for the inferred and enhanced targets,
 * plus runtime-only nodes, a search result and status. The InferredTarget setter keeps the
 * inferred target and its DTO in step.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class TargetDetection : DetectionBase
{
    private ITargetAnchorable _inferredTarget;

    [JsonConverter(typeof(StringEnumConverter))]
    public NewTargetInferMethod? InferMethod { get; set; }

    public TargetAnchorableDto InferredTargetDto { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public TargetAnchorableDto EnhancedTargetDto { get; set; }

    public List<string> FailedTargetOrAnchorGuids { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public SearchResultDto Matches { get; set; }

    [JsonIgnore]
    public RecoveredTargetStatus TargetStatus { get; set; }

    [JsonIgnore]
    public RecoveredTargetSource RecoveredTargetSource { get; set; }

    [JsonIgnore]
    public ITargetAnchorable InferredTarget
    {
        get => _inferredTarget;
        // Every assignment rebuilds InferredTargetDto, so the JSON reflects the latest target;
        // assigning null clears the DTO too.
        set
        {
            _inferredTarget = value;
            UpdateInferredTargetDto();
        }
    }

    [JsonIgnore]
    public IUiNodeX NodeX { get; set; }

    [JsonIgnore]
    public IUiNodeX[] AnchorsNodes { get; set; }

    [JsonIgnore]
    public ISearchResult SearchResult { get; set; }

    public string TargetImage { get; set; }

    public int ExtraWaitTimeout { get; set; }

    /// <summary>
    /// Re-derives the DTO from the stored target. Call it after changing the target in place, since
    /// only the setter runs it; assigning InferredTargetDto directly leaves _inferredTarget
    /// unchanged.
    /// </summary>
    public void UpdateInferredTargetDto() => InferredTargetDto = _inferredTarget?.ToTargetDto(null);
}

internal class MultipleNodesMatchTargetDetection : TargetDetection
{
}
