/*
 * Defines the execution context attached to collected runtime data in three layers.
 * ProjectInformation holds the project id. ExecutionInfo adds job, process, tenant, folder and
 * orchestrator fields. RuntimeInfo adds workflow and activity details. Every serialized field is
 * nullable and left out of the JSON when null, so a partly filled object gives a compact document.
 * RuntimeInfo.ToExecutionInfo reduces a RuntimeInfo to the shared execution fields.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class ExecutionInfo : ProjectInformation
{
    /// <summary>
    /// DefaultValue(null) on these properties matters only if the serializer's DefaultValueHandling
    /// is set to ignore or populate defaults; null skipping itself comes from
    /// NullValueHandling.Ignore.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string JobId { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string ProcessName { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string ProcessVersion { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string TenantName { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string TenantId { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public long? FolderId { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string FolderName { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string OrganizationId { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public long? Timestamp { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string OrchestratorUrl { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public bool? IsFromCodedWf { get; set; }
}

internal class RuntimeInfo : ExecutionInfo
{
    /// <summary>
    /// Instance-level version string, separate from the static Version on
    /// ActivityRuntimeCollectedData.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string Version { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string WorkflowInstanceId { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string WorkflowFileName { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string WorkflowFilePath { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string ActivityId { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string ActivityTypeName { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string ActivityDisplayName { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public string ActivityRefId { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public int? ActivityTimeout { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [System.ComponentModel.DefaultValue(null)]
    public long? CollectionTime { get; set; }

    /// <summary>
    /// Kept in memory only: JsonIgnore leaves it out of the JSON, and ToExecutionInfo does not copy
    /// it.
    /// </summary>
    [JsonIgnore]
    public string ProcessKey { get; set; }

    /// <summary>
    /// Builds a new plain ExecutionInfo from the twelve execution-level values, ProjectId included.
    /// It drops Version, the workflow and activity fields, CollectionTime and ProcessKey. The
    /// result is an ExecutionInfo, not a RuntimeInfo, so serializing it writes only execution
    /// fields. A property added to ExecutionInfo or ProjectInformation must also be added here, or
    /// the copy will lose it.
    /// </summary>
    public ExecutionInfo ToExecutionInfo() => new()
        { FolderId = FolderId, FolderName = FolderName, JobId = JobId, OrganizationId = OrganizationId, ProcessName = ProcessName, ProcessVersion = ProcessVersion, TenantId = TenantId, TenantName = TenantName, ProjectId = ProjectId, Timestamp = Timestamp, OrchestratorUrl = OrchestratorUrl, IsFromCodedWf = IsFromCodedWf };
}
