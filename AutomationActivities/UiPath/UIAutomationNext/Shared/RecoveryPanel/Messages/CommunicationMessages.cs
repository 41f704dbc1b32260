/*
 * Message contracts exchanged with the recovery panel's web side, serialized with Newtonsoft.Json
 * under the names given in each JsonProperty attribute. Classes tagged with RequestType are
 * top-level messages implementing IBaseMessage, while Suggestion, SuggestionResult and
 * ApplicableStrategy are nested payloads. The handlers shown test for these concrete types, so
 * changing a JSON name breaks the exchange without any compile error.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;


namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages;

/// <summary>
/// Event sent from the AR4 web side to download an image
/// </summary>
[RequestType("DownloadImage")]
internal class DownloadImage : IBaseMessage
{
    [JsonProperty("analysisResultId")]
    public string AnalysisResultId { get; set; }
    /// <summary>
    /// The web side sends the image id as activeImageId; it lands in ImageId, which the download
    /// handler passes with AnalysisResultId to GetImage.
    /// </summary>
    [JsonProperty("activeImageId")]
    public string ImageId { get; set; }
    [JsonProperty("filePath")]
    public string FilePath { get; set; }
}

/// <summary>
/// Event sent from the AR4 web side to open the job's autopilot panel in Orchestrator
/// </summary>
[RequestType("OpenOrchestrator")]
internal class OpenJobInOrchestrator : IBaseMessage
{
}

/// <summary>
/// Event sent from the AR4 web side to open the job's video recording panel in Orchestrator
/// </summary>
[RequestType("OpenRecording")]
internal class OpenVideoRecording : IBaseMessage
{
}

/// <summary>
/// Rates one detection; the feedback handler reports IsPositive as GoodSuggestion and
/// AnalysisInformationId as the strategy id.
/// </summary>
[RequestType("Feedback")]
internal class Feedback : IBaseMessage
{
    [JsonProperty("filePath")]
    public string FilePath { get; set; }
    [JsonProperty("analysisInformationId")]
    public string AnalysisInformationId { get; set; }
    [JsonProperty("analysisResultId")]
    public string AnalysisResultId { get; set; }
    [JsonProperty("detectionId")]
    public string DetectionId { get; set; }
    [JsonProperty("isPositive")]
    public bool IsPositive { get; set; }
}

[RequestType("ApplySuggestion")]
internal class ApplySuggestion : IBaseMessage
{
    [JsonProperty("suggestions")]
    public Suggestion[] Suggestions { get; set; }
}

/// <summary>
/// Derives from List, so it serializes as a bare JSON array of results rather than an object while
/// still counting as an IBaseMessage.
/// </summary>
[RequestType("ApplyResult")]
internal class ApplySuggestionResponse : List<SuggestionResult>, IBaseMessage
{
}

internal class SuggestionResult
{
    /// <summary>
    /// Nullable, so applied can be left unset and is written as null rather than false.
    /// </summary>
    [JsonProperty("applied")]
    public bool? Applied { get; set; }
    [JsonProperty("request")]
    public Suggestion Request { get; set; }
    /// <summary>
    /// Omitted from the JSON entirely when null.
    /// </summary>
    [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore),  System.ComponentModel.DefaultValueAttribute(default(string))]
    public string Message { get; set; }
}

internal class Suggestion
{
    [JsonProperty("filePath")]
    public string FilePath { get; set; }
    [JsonProperty("analysisInformationId")]
    public string AnalysisInformationId { get; set; }
    [JsonProperty("analysisResultId")]
    public string AnalysisResultId { get; set; }
    [JsonProperty("detectionId")]
    public string DetectionId { get; set; }
}

[RequestType("CollectionSelected")]
internal class CollectionSelected : IBaseMessage
{
    [JsonProperty("path")]
    public string Path { get; set; }
}

[RequestType("PreviewImage")]
internal class PreviewImage : IBaseMessage
{
    [JsonProperty("analysisResultId")]
    public string AnalysisResultId { get; set; }
    /// <summary>
    /// Same activeImageId mapping as DownloadImage; the preview handler checks the image exists,
    /// then passes this id on to the image viewer.
    /// </summary>
    [JsonProperty("activeImageId")]
    public string ImageId { get; set; }
    [JsonProperty("filePath")]
    public string FilePath { get; set; }
}

internal class ApplicableStrategy
{
    [JsonProperty("applicable")]
    public bool Applicable { get; init; }
    [JsonProperty("strategyId")]
    public string StrategyId { get; init; }
}

[RequestType("InitializePanel")]
internal class InitializePanel : IBaseMessage
{
    [JsonProperty("path")]
    public string Path { get; set; }
    [JsonProperty("strategyConfiguration")]
    public List<ApplicableStrategy> StrategyConfiguration { get; set; }
}
