/*
 * Defines the JSON shape of a runtime analysis log entry for one activity recovery: where it ran,
 * how long healing took, whether it succeeded and how many retries were made.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models
{
    internal class RuntimeAnalysisRobotLog
    {
        [JsonProperty("operationId")]
        public string? OperationId { get; init; }

        [JsonProperty("packageVersion")]
        public string? PackageVersion { get; init; }

        [JsonProperty("workflowFileName")]
        public string? WorkflowFileName { get; init; }

        [JsonProperty("activityTypeName")]
        public string? ActivityTypeName { get; init; }

        [JsonProperty("activityDisplayName")]
        public string? ActivityDisplayName { get; init; }

        /// <summary>
        /// DefaultValueHandling.Ignore drops this property from the output when it is false, so
        /// only coded-workflow entries carry it.
        /// </summary>
        [JsonProperty("isFromCodedWf", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool IsFromCodedWf { get; init; }

        [JsonProperty("healingDurationSeconds")]
        public long HealingDurationSeconds { get; init; }

        [JsonProperty("folderName")]
        public string? FolderName { get; init; }

        [JsonProperty("tenantName")]
        public string? TenantName { get; init; }

        /// <summary>
        /// Plain bool and int are always written, so false and 0 appear explicitly, unlike
        /// IsFromCodedWf.
        /// </summary>
        [JsonProperty("recoverySuccessful")]
        public bool RecoverySuccessful { get; init; }

        [JsonProperty("numberOfRetries")]
        public int NumberOfRetries { get; init; }

        /// <summary>
        /// StringEnumConverter writes enum values by member name instead of number; a null value is
        /// written as JSON null.
        /// </summary>
        [JsonProperty("activityHealAgent")]
        [JsonConverter(typeof(StringEnumConverter))]
        public NHealingAgentBehavior? ActivityHealAgent { get; init; }

        [JsonProperty("recoveryType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public RuntimeAnalysisRobotRecoveryType RecoveryType { get; init; }
    }
}
