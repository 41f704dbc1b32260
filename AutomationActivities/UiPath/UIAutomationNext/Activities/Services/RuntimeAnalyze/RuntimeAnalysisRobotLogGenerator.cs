/*
 * Builds robot log records that summarize how an activity's runtime analysis and recovery went,
 * and reads the orchestrator analysis and heal flags from the config service. GetSummaryLog
 * chooses which recovery info to use and turns it into recovery types through GetRecoveryTypes and
 * GetRecoveryType. It then yields one log per type, and every log shares the same runtime fields
 * and duration. Because the logs are produced by an iterator, nothing, including the duration, is
 * computed until the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class RuntimeAnalysisRobotLogGenerator : IRuntimeAnalysisRobotLogGenerator
{
    /// <summary>
    /// Only read by GetConfig; the log-building methods do not use configuration.
    /// </summary>
    private readonly IRuntimeAnalyzerConfigService _runtimeAnalyzerConfigService;

    public RuntimeAnalysisRobotLogGenerator(IRuntimeAnalyzerConfigService runtimeAnalyzerConfigService)
    {
        _runtimeAnalyzerConfigService = runtimeAnalyzerConfigService;
    }

    /// <summary>
    /// Awaits the AI robot config and reduces its analysis and recovery sections to the two
    /// orchestrator booleans.
    /// </summary>
    public async Task<RuntimeAnalysisOrchestratorConfig> GetConfig()
    {
        var aiRobotConfiguration = await _runtimeAnalyzerConfigService.GetAIRobotConfig();

        return new RuntimeAnalysisOrchestratorConfig
        {
            OrchestratorEnableAnalysis =
                aiRobotConfiguration.AnalysisConfig.IsOrchestratorAnalysisEnabled(),
            OrchestratorEnableHeal = aiRobotConfiguration.RecoveryConfig.IsOrchestratorRecoveryEnabled()
        };
    }

    public IEnumerable<RuntimeAnalysisRobotLog> GetSummaryLog(ActivityRuntimeCollectedData collectedData)
    {
        // When inferred recovery info is present, it fully replaces the collected list and is
        // wrapped as a one-item collection.
        var recoveryTypes = GetRecoveryTypes(
            collectedData.InferredRecoveryInfo != null
                ? [collectedData.InferredRecoveryInfo]
                : collectedData.RecoveryInfo,
            collectedData.AnalysisResult);

        var healingStartTime = DateTime.UtcNow;
        // Seconds from the fault to the start of enumeration. Without a healing context or fault
        // time, the fallback is now, which gives 0. For example, a fault 12.7 seconds earlier
        // becomes 12 once it is cast to long below.
        double durationInSeconds = (healingStartTime - (collectedData.HealingAgentContext?.FaultTimeUtc ?? healingStartTime)).TotalSeconds;
        // An empty but non-null recovery list yields no logs at all.
        foreach (var recoveryType in recoveryTypes)
        {
            yield return new RuntimeAnalysisRobotLog
            {
                OperationId = collectedData.Id,
                PackageVersion = collectedData.RuntimeInfo?.Version,
                WorkflowFileName = collectedData.RuntimeInfo?.WorkflowFileName,
                ActivityTypeName = collectedData.RuntimeInfo?.ActivityTypeName,
                ActivityDisplayName = collectedData.RuntimeInfo?.ActivityDisplayName,
                IsFromCodedWf = collectedData.RuntimeInfo?.IsFromCodedWf ?? false,
                HealingDurationSeconds = (long)durationInSeconds,
                FolderName = collectedData.RuntimeInfo?.FolderName,
                TenantName = collectedData.RuntimeInfo?.TenantName,
                RecoverySuccessful = collectedData.RecoverySuccessful,
                NumberOfRetries = collectedData.RetryCount,
                ActivityHealAgent = NHealingAgentBehavior.Default,
                RecoveryType = recoveryType
            };
        }
    }

    /// <summary>
    /// Finds the first detection with the matching id across all analysis results and classifies it
    /// by its parent's id. A missing analysis or no match gives Others. The checks run in a fixed
    /// order, so a parent matching several categories gets the earliest one: external interference,
    /// then popups, timeout and recovered target.
    /// </summary>
    private static RuntimeAnalysisRobotRecoveryType GetRecoveryType(
        string? detectionId,
        IList<AnalysisResult>? analysisResult)
    {
        var detection = analysisResult?
            .SelectMany(a => a.AnalysisInformation)
            .SelectMany(a => a.Detections)
            .FirstOrDefault(d => d.Id == detectionId);

        if (detection == null) return RuntimeAnalysisRobotRecoveryType.Others;

        if (detection.Parent.Id.IsExternalInterferenceDetection())
        {
            return RuntimeAnalysisRobotRecoveryType.ExternalApplicationInterference;
        }

        if (detection.Parent.Id.IsPopupDetection())
        {
            return RuntimeAnalysisRobotRecoveryType.Popups;
        }

        if (detection.Parent.Id.IsTimeoutDetection())
        {
            return RuntimeAnalysisRobotRecoveryType.Timeout;
        }

        if (detection.Parent.Id.IsRecoveredTargetDetection())
        {
            return RuntimeAnalysisRobotRecoveryType.Target;
        }

        return RuntimeAnalysisRobotRecoveryType.Others;
    }

    /// <summary>
    /// A null input yields a single None and then loops over nothing. Each recovery info emits its
    /// external recoveries before its recovered target, so one info can produce several types,
    /// duplicates included.
    /// </summary>
    private static IEnumerable<RuntimeAnalysisRobotRecoveryType> GetRecoveryTypes(
        IEnumerable<RecoveryInfo>? collectedDataRecoveryInfo,
        IList<AnalysisResult>? analysisResult)
    {
        if (collectedDataRecoveryInfo == null)
        {
            yield return RuntimeAnalysisRobotRecoveryType.None;
        }

        foreach (var recoveryInfo in collectedDataRecoveryInfo ?? [])
        {
            foreach (var recoverExternalItem in recoveryInfo.RecoveredExternally?.Recoveries ?? [])
            {
                yield return GetRecoveryType(recoverExternalItem.DetectionId, analysisResult);
            }
            
            if (recoveryInfo.RecoveredTarget != null)
            {
                yield return GetRecoveryType(recoveryInfo.RecoveredTarget.DetectionId, analysisResult);
            }
        }
    }
}
