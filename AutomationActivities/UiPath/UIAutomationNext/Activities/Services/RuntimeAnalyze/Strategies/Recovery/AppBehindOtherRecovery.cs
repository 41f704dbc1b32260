/*
 * Brings a target application back to the front when it is minimized or covered by another
 * application's popups, by activating it. CanRecover checks three things: the strategy's enabled
 * flag in the AI robot config, that the context has a target app, and that at least one detection
 * qualifies. RecoverAsync then filters the same detections, asks the driver application service to
 * activate the target app and records the result as an Activate recovery. RecoverAsync relies on
 * CanRecover having returned true, because it dereferences TargetApp with the null-forgiving
 * operator and does not check the config again.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Activities.Extensions;
using System.Linq;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Recovery
{
    internal class AppBehindOtherRecovery : IFaultRecovery
    {
        private readonly IRuntimeAnalyzerConfigService _configService;
        private readonly IDriverApplicationService _driverApplicationService;
        private readonly ITaggedLogger _logger;

        public AppBehindOtherRecovery(IRuntimeAnalyzerConfigService configService, IDriverApplicationService driverApplicationService, ITaggedLoggerFactory loggerFactory)
        {
            _configService = configService;
            _driverApplicationService = driverApplicationService;
            _logger = loggerFactory.Create<AppBehindOtherRecovery>();
        }

        public async Task<bool> CanRecover(ActivityRuntimeTargetContext runtimeContext, List<DetectionBase> detections)
        {
            var aIRobotConfig = await _configService.GetAIRobotConfig();
            var config = aIRobotConfig.GetStrategyConfig<AppBehindOtherRecoveryConfig>();
            _logger.Debug?.Write($"{nameof(AppBehindOtherRecovery)} Strategy enabled: {config.Enabled}");
            if (!config.Enabled)
            {
                return false;
            }
            if (runtimeContext.TargetApp is null)
            {
                _logger.Debug?.Write("No target app found");
                return false;
            }
            // Only a NormalAppOverDetection with at least one popup, or any
            // ApplicationIsMinimizedDetection, qualifies; an over-detection with zero popups is
            // ignored, and a null list yields false.
            return detections?.Any(d => d is NormalAppOverDetection { Popups.Count: > 0 } or ApplicationIsMinimizedDetection) ?? false;
        }

        public async Task<RecoveryResult> RecoverAsync(ActivityRuntimeTargetContext runtimeContext, List<DetectionBase> detections, CancellationToken token)
        {
            _logger.Debug?.Write("Found at least one external app, activating current app...");
            // Same predicate as CanRecover, so the result covers only the detections this strategy
            // acts on; unlike CanRecover, a null list here would throw.
            var validDetections = detections
                .Where(d => d is NormalAppOverDetection { Popups.Count: > 0 } or ApplicationIsMinimizedDetection)
                .ToList();
            var result = new RecoveryResult(validDetections);
            // Activation counts as recovered when the service returns any non-null value; the
            // token is passed through so cancellation reaches the driver call.
            var recovered = await _driverApplicationService.ActivateApplicationAsync(runtimeContext.TargetApp!, token) != null;
            // Every valid detection gets the same recovered flag, since one activation call covers
            // them all.
            result.UpdateRecovery(validDetections, recovered, InterferenceRecoverType.Activate);
            return result;
        }
    }
}
