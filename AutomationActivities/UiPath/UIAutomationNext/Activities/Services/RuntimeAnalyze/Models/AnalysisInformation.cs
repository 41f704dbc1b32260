/*
 * Groups the detections produced by one fault analyzer, under the Id taken from that analyzer when
 * the object is constructed.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class AnalysisInformation
{
    public AnalysisInformation(IFaultAnalyzer sourceStrategy)
    {
        Id = sourceStrategy.GetId();
        SourceStrategy = sourceStrategy;
    }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public IList<DetectionBase> Detections { get; set; } = [];

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Id { get; set; }

    /// <summary>
    /// Computed from the analyzer's runtime type, so it names the concrete class. It identifies the
    /// analyzer in the JSON, since SourceStrategy itself is ignored.
    /// </summary>
    public string SourceStrategyName => SourceStrategy.GetType().Name;

    [JsonIgnore]
    public IFaultAnalyzer SourceStrategy { get; }
}
