/*
 * Records a target-not-found reason, written as the enum member name, together with the search
 * result DTO.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class TargetNotFoundDetection : DetectionBase
{
    [JsonConverter(typeof(StringEnumConverter))]
    public TargetNotFoundReason Reason { get; set; }

    public SearchResultDto SearchResult { get; set; }
}
