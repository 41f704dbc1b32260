/*
 * A recovery strategy for external windows flagged as top-most over the target. CanRecover reads
 * the strategy config on each call. It returns true only when the strategy is enabled and at least
 * one TopMostAppOverDetection has popups. RecoverAsync does not check the config flag again. For
 * each such detection it minimizes every popup window through the driver application service and
 * then asks the driver service whether that window is minimized. It records one Minimize outcome
 * per detection in a RecoveryResult built from the same filtered detections.
 */
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies;

internal class HandleTopMostWindowsRecovery : IFaultRecovery
{
    private readonly IDriverService _driverService;
    private readonly IDriverApplicationService _driverApplicationService;
    private readonly IRuntimeAnalyzerConfigService _configService;
    private readonly ITaggedLogger _logger;

    public HandleTopMostWindowsRecovery(
        IRuntimeAnalyzerConfigService configService,
        IDriverService driverService,
        IDriverApplicationService driverApplicationService,
        ITaggedLoggerFactory loggerFactory)
    {
        _configService = configService;
        _driverService = driverService;
        _driverApplicationService = driverApplicationService;
        _logger = loggerFactory.Create<HandleTopMostWindowsRecovery>();
    }

    public async Task<bool> CanRecover(ActivityRuntimeTargetContext runtimeContext, List<DetectionBase>? detections)
    {
        var config = (await _configService.GetAIRobotConfig()).GetStrategyConfig<HandleTopMostWindowsRecoveryConfig>();

        _logger.Debug?.Write($"{nameof(HandleTopMostWindowsRecovery)} Strategy enabled: {config.Enabled}");

        if (!config.Enabled)
        {
            return false;
        }

        // A null list, a null Popups or an empty Popups all give false, because the comparison
        // with true turns a null result into false.
        return detections?.OfType<TopMostAppOverDetection>().Any(t => t.Popups?.Any() ?? false) == true;
    }

    public async Task<RecoveryResult> RecoverAsync(
        ActivityRuntimeTargetContext runtimeContext,
        List<DetectionBase> detections,
        CancellationToken token)
    {
        // Uses the same filter as CanRecover, so Popups is non-null and non-empty inside the loops
        // below.
        var topMostDetections = detections.OfType<TopMostAppOverDetection>().Where(t => t.Popups?.Any() == true).ToList();

        var result = new RecoveryResult(topMostDetections);

        foreach (var topMostDetection in topMostDetections)
        {
            // The checks are OR-combined, so a detection counts as recovered if any one of its
            // popups ends up minimized. For example, with two popups where only the first
            // minimizes, success is true.
            var success = false;
            foreach (var detection in topMostDetection.Popups)
            {
                _logger.Debug?.Write($"Checking external top most app {detection.ProcessPopupName}");

                // Wraps the popup node as an application window so MinimizeApplication can act on
                // it; IsBrowserTab is false because this is a desktop window.
                var externalAppWindow = new ApplicationCardRuntimeData() 
                {
                    AttachMode = NAppAttachMode.OpenOrAttachToBrowser, 
                    MainWindow = new AttachedWindow()
                    {
                        NodeX = detection.Node,
                        IsBrowserTab = false
                    }
                };

                _logger.Debug?.Write($"Minimizing external top most app {detection.ProcessPopupName}");

                await _driverApplicationService.MinimizeApplication(externalAppWindow, token);
                // The state is read right after the minimize call awaits, on the same node.
                success |= _driverService.IsMinimized(detection.Node);
            }

            // Called once per detection, even if none of its popups minimized, so every filtered
            // detection gets an outcome.
            result.UpdateRecovery(topMostDetection, success, InterferenceRecoverType.Minimize);
        }

        return result;
    }
}
