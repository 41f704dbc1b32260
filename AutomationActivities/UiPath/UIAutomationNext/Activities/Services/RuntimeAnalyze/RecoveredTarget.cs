/*
 * Records the result of recovering one detected target: the inference methods used, the outcome
 * status and source, plus the live target and UI node found.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class RecoveredTarget
{
    public required string DetectionId { get; init; }

    public List<string> InferMethod { get; set; }
    public RecoveredTargetStatus TargetStatus { get; set; }
    public RecoveredTargetSource RecoveredTargetSource { get; set; }

    /// <summary>
    /// Live automation objects are excluded from JSON, so serialized output carries only the id,
    /// methods, status and source.
    /// </summary>
    [JsonIgnore]
    public ITargetAnchorable Target { get; set; }

    [JsonIgnore]
    public IUiNodeX UiNodeX { get; set; }
}
