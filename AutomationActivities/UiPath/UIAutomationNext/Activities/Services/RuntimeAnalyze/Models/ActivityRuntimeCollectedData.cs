/*
 * Models the runtime data collected when an activity faults, for serialization with
 * Newtonsoft.Json. WrappedActivityRuntimeCollectedData wraps one ActivityRuntimeCollectedData with
 * a format version and the package name and version. HealingAgentContext records the healing
 * settings together with the fault time. Many properties are left out of the JSON when null.
 * Members marked JsonIgnore exist only in memory, next to the serialized data.
 */
using System;
using System.Collections.Generic;

using BitMiracle.Docotic.Pdf;

using Newtonsoft.Json;

using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class WrappedActivityRuntimeCollectedData
{
    public string Version => "1.0";

    /// <summary>
    /// Read from the static lazy s_package, so the assembly name is looked up once and falls back
    /// to an empty string if it has none.
    /// </summary>
    public string Package { get; } = s_package.Value;

    public string PackageVersion { get; } = UIAutomationSettings.BuildVersion;

    public ActivityRuntimeCollectedData Content { get; set; }

    private static readonly Lazy<string> s_package = new(() => typeof(WrappedActivityRuntimeCollectedData).Assembly.GetName().Name ?? string.Empty);
}

internal class HealingAgentContext
{
    public required DateTime FaultTimeUtc { get; init; }

    public required bool OrchestratorEnableHeal { get; init; }

    public required bool OrchestratorEnableAnalysis { get; init; }

    public required bool? GovernanceEnableAnalysis { get; init; }

    public required bool? GovernanceEnableHeal { get; init; }

    public required bool? GovernanceEnableScreenshots { get; init; }

    public required NHealingAgentBehavior HealingAgentActivityConfig { get; init; }
}

internal class ActivityRuntimeCollectedData
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public RuntimeInfo RuntimeInfo { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public List<AnalysisResult> AnalysisResult { get; set; }

    /// <summary>
    /// Built from TargetsWithNewSelectors on each read. A non-empty list is copied into a new
    /// array; an empty list gives null, so the property is left out of the JSON.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public TargetAnchorableDto[] ProposedSelectors => TargetsWithNewSelectors.Count > 0 ? [.. TargetsWithNewSelectors] : null;

    [JsonProperty]
    public int RetryCount { get; set; }

    [JsonProperty]
    public bool RecoverySuccessful { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public IList<RecoveryInfo> RecoveryInfo { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public RecoveryInfo InferredRecoveryInfo { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public TargetAnchorableDto FailedTarget { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public TargetAnchorableDto FailedResolvedTarget { get; set; }

    /// <summary>
    /// HealingAgentContext, UserChooseSingleRetry and SemanticException have no JSON attribute, so
    /// they follow the serializer's defaults and, under default settings, are written even when
    /// null.
    /// </summary>
    public HealingAgentContext HealingAgentContext { get; set; }

    public bool UserChooseSingleRetry { get; set; }

    public Exception SemanticException { get; set; }

    [JsonIgnore]
    public IList<TargetAnchorableDto> TargetsWithNewSelectors { get; } = [];

    // IMPORTANT: ActivityVariables variable might not be present
    [JsonIgnore]
    public IReadOnlyDictionary<string, object> ActivityVariables { get; set; }

    // IMPORTANT: EventCounters variable might not be present
    [JsonIgnore]
    public IEventCounterScope EventCounters { get; set; }

    [JsonProperty]
    public static string Version { get; } = "1.1";

    [JsonProperty]
    public string Id { get; set; } = Guid.NewGuid().ToString();
}
