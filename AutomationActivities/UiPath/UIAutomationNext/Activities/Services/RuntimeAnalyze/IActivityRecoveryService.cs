/*
 * Recovery contract for an activity target. Analyze produces an AnalysisResult, best-target
 * detection picks a BestTargetDetection from it, and RecoverAsync or GetRecoveryInfo turn both
 * into RecoveryInfo. GetException builds the failure exception from the analysis.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze
{
    internal interface IActivityRecoveryService
    {
        /// <summary>
        /// Takes a flag for collecting images and settings for data collection.
        /// </summary>
        Task<AnalysisResult> Analyze(
            ActivityRuntimeTargetContext context,
            bool collectImages,
            CollectDataSettings settings,
            CancellationToken token);

        /// <summary>
        /// Gets an exception to indicate failure 
        /// </summary>
        /// <param name="analysisResult">Analysis that was done</param>
        /// <param name="recoveryInfo">If a RecoveryInfo is found for an another activity, the processed <see cref="RecoveryInfo"/></param>
        /// <param name="token"><see cref="CancellationToken"/> to cancel</param>
        UiAutomationException GetException(AnalysisResult analysisResult, RecoveryInfo recoveryInfo, CancellationToken token);

        /// <summary>
        /// Unlike the other methods, this one takes a nullable token.
        /// </summary>
        Task<RecoveryInfo> RecoverAsync(ActivityRuntimeTargetContext context, AnalysisResult result, BestTargetDetection bestTarget, CancellationToken? token);

        /// <summary>
        /// Starts from the DTO of the failed target found in the collected data.
        /// </summary>
        Task<BestTargetDetection> GetBestTargetDetection(TargetAnchorableDto collectedDataFailedTarget, AnalysisResult result, ActivityRuntimeTargetContext context, CancellationToken token);

        /// <summary>
        /// Returns the best detection together with the analysis results of the targets examined.
        /// </summary>
        Task<(BestTargetDetection Best, IEnumerable<AnalysisResult> targetsAnalysisResult)> AnalyzeGetBestTargetDetectionExhaustive(ActivityRuntimeTargetContext context, AnalysisResult analysisResult, CancellationToken token);

        Task<RecoveryInfo> GetRecoveryInfo(ActivityRuntimeTargetContext context, AnalysisResult analysisResult, BestTargetDetection bestTarget, CancellationToken token);
    }
}
