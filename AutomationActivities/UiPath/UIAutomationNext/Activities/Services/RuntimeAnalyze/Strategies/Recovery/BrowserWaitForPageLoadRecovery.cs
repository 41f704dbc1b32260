/*
 * Treats pending page loads as recoverable without touching the browser. CanRecover checks the
 * strategy's enabled flag in the AI robot config and looks for any WaitForPageLoadDetection.
 * RecoverAsync marks every such detection as recovered with the WaitForPageLoad type. No waiting
 * and no driver call happen in this class; it only reports the recovery.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Recovery
{
    internal class BrowserWaitForPageLoadRecovery : IFaultRecovery
    {
        private readonly IRuntimeAnalyzerConfigService _configService;
        private readonly ITaggedLogger _logger;

        public BrowserWaitForPageLoadRecovery(IRuntimeAnalyzerConfigService configService, ITaggedLoggerFactory loggerFactory)
        {
            _configService = configService;
            _logger = loggerFactory.Create<BrowserWaitForPageLoadRecovery>();
        }

        public async Task<bool> CanRecover(ActivityRuntimeTargetContext runtimeContext, List<DetectionBase> detections)
        {
            var aIRobotConfig = await _configService.GetAIRobotConfig();
            var config = aIRobotConfig.GetStrategyConfig<BrowserWaitForPageLoadRecoveryConfig>();
            _logger.Debug?.Write($"{nameof(BrowserWaitForPageLoadRecovery)} Strategy enabled: {config.Enabled}");
            if (!config.Enabled)
            {
                return false;
            }
            // A null detections list makes this null, so the line below returns false instead of
            // throwing.
            var waitForPageLoadDetections = detections?.OfType<WaitForPageLoadDetection>().ToList();
            return waitForPageLoadDetections?.Any() ?? false;
        }

        /// <summary>
        /// Synchronous: the result is built at once and wrapped with Task.FromResult. It does not
        /// read the config and expects a non-null list, so it depends on CanRecover having passed.
        /// </summary>
        public Task<RecoveryResult> RecoverAsync(ActivityRuntimeTargetContext runtimeContext, List<DetectionBase> detections, CancellationToken token)
        {
            _logger.Debug?.Write($"Found WaitForPageLoadDetection");
            var waitForPageLoadDetections = detections.OfType<WaitForPageLoadDetection>().ToList();
            var result = new RecoveryResult(waitForPageLoadDetections);
            // Success is reported unconditionally, because nothing in this step can fail.
            result.UpdateRecovery(waitForPageLoadDetections, true, InterferenceRecoverType.WaitForPageLoad);
            return Task.FromResult(result);
        }
    }
}
