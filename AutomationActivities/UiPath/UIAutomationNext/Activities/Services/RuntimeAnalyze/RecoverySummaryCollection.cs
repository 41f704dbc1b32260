/*
 * Data classes shaped for Newtonsoft JSON serialization of a recovery summary. A
 * RecoverySummaryCollection holds execution info, an id and a list of MetadataPayload entries.
 * Each entry groups UploadedAnalysisFileMetadata items under a key, and each item lists
 * RecoveryDataSummary records linking detection, recovery and strategy ids.
 */
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class RecoverySummaryCollection
{
    [JsonProperty("info")]
    public ExecutionInfo Information { get; set; }

    [JsonProperty("id")]
    public string Id { get; set; } = Guid.NewGuid().ToString();

    [JsonProperty("metadata")]
    public List<MetadataPayload> Metadata { get; set; } = new List<MetadataPayload>();
}

internal class MetadataPayload
{
    [JsonProperty("key")]
    public string Key { get; set; }

    [JsonProperty("data")]
    public List<UploadedAnalysisFileMetadata> Data { get; set; } = new List<UploadedAnalysisFileMetadata>();
}

/// <summary>
/// Without JsonProperty attributes, this type and RecoveryDataSummary serialize under their C#
/// property names.
/// </summary>
internal class UploadedAnalysisFileMetadata
{
    public string Uri { get; set; }
    public string ActivityType { get; set; }
    public string ActivityName { get; set; }
    public bool RecoverySuccessful { get; set; }
    public string WorkflowName { get; set; }
    /// <summary>
    /// Not initialized, so it is null unless assigned.
    /// </summary>
    public List<RecoveryDataSummary> RecoverySummary { get; set; }
}

internal class RecoveryDataSummary
{
    public string DetectionId { get; set; }
    public string RecoveryId { get; set; }
    public string StrategyId { get; set; }
}
