/*
 * Recovery strategy that tries to dismiss popups found by earlier analysis. CanRecover gates on
 * the strategy config and on there being at least one PopupDetection. RecoverAsync splits the
 * popup detections into two disjoint groups. Detections with button targets go to the popup
 * handler service with AI enabled and a preferred button order, and are retried while a matched
 * button fails to close the popup. Detections with no targets but a popup node are sent once
 * without AI. Each handled outcome is written into one RecoveryResult, which is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Recovery;

internal class ClosePopupRecovery : IFaultRecovery
{
    private const int WaitForPopupTimeout = 1000;
    private readonly IRuntimeAnalyzerConfigService _configService;
    private readonly IRuntimePopupHandlerService _runtimePopupHandlerService;
    private readonly ITaggedLogger _logger;

    /// <summary>
    /// Preferred order of button labels for the handler. Dismissive labels such as Close, Cancel
    /// and Reject come before accepting ones such as Yes, Ok and Accept.
    /// </summary>
    private readonly string[] _buttonsOrder = { "Close", "Cancel", "Reject", "Decline", "No", "Yes", "Ok", "Accept" };

    public ClosePopupRecovery(
        IRuntimeAnalyzerConfigService configService,
        IRuntimePopupHandlerService runtimePopupHandlerService,
        ITaggedLoggerFactory loggerFactory)
    {
        _configService = configService;
        _runtimePopupHandlerService = runtimePopupHandlerService;
        _logger = loggerFactory.Create<ClosePopupRecovery>();
    }

    public async Task<bool> CanRecover(
        ActivityRuntimeTargetContext runtimeContext,
        List<DetectionBase> detections)
    {
        var config = (await _configService.GetAIRobotConfig()).GetStrategyConfig<ClosePopupRecoveryConfig>();
        _logger.Debug?.Write($"{nameof(ClosePopupRecovery)} Strategy enabled: {config.Enabled}");
        if (!config.Enabled)
        {
            return false;
        }

        // A null detections list yields false, and detections of other types are ignored.
        return detections?.OfType<PopupDetection>().Any() ?? false;
    }

    public async Task<RecoveryResult> RecoverAsync(
        ActivityRuntimeTargetContext runtimeContext,
        List<DetectionBase> detections,
        CancellationToken token)
    {
        // Unlike CanRecover, this method has no null guard on detections and does not consult the
        // strategy config.
        var validDetections = detections.OfType<PopupDetection>().ToList();
        _logger.Debug?.Write($"Trying to close {validDetections.Count} popups");
        var result = new RecoveryResult(validDetections);

        // Popup with target to click
        foreach (var detection in validDetections.Where(d => d.Targets is { Length: > 0 }))
        {
            _logger.Debug?.Write($"Trying to close popup with Targets text '{string.Join(",", detection.Targets?.Select(t => t.Target.Text) ?? Array.Empty<string>())}' and selector " + detection.PopupTarget?.GetSelector());
            var request = new PopupHandleRequest
            {
                PopupInformation = detection,
                ButtonsOrder = _buttonsOrder,
                WaitForPopupCloseTimeout = WaitForPopupTimeout,
                EnableAI = true,
            };

            // Shared by every attempt in the retry loop below. Once an attempt meets a failure
            // that removing a button cannot fix, later attempts return false without calling the
            // service.
            var retry = true;
            // Retry if popup said couldn't handle with text instead close
            var statusSuccess = await Retry<bool>.DoAsync(async () =>
                {
                    if (!retry)
                        return false;

                    var popupResult = await _runtimePopupHandlerService.HandlePopupsAsync(request, token);
                    _logger.Debug?.Write($"Closing popup result: {popupResult.HandleState}");
                    if (popupResult.HandleState == NPopupHandleState.Success)
                        return true;

                    // Another try is only worth it for a TargetNotFound result that names a
                    // matched button and reports that semantic closing failed. Any other
                    // non-success state stops further attempts.
                    if (popupResult is not
                        {
                            HandleState: NPopupHandleState.TargetNotFound,
                            MatchedButton: not null,
                            SemanticFailedToClose: true,
                        })
                    {
                        retry = false;
                        return false;
                    }

                    _logger.Debug?.Write($"Removing target with text: {popupResult.MatchedText}");
                    // This mutates the detection itself, so the next attempt sees the shorter
                    // list. For example, with Close and Cancel targets, a failed Close leaves only
                    // Cancel to try.
                    request.PopupInformation.Targets = request.PopupInformation.Targets
                        .Where(t => t != popupResult.MatchedButton)
                        .ToArray();

                    // Returning false here leaves retry set, so the next attempt calls the service
                    // again with the reduced targets.
                    return false;
                },
                0,
                request.CloseRetryCount,
                null,
                false,
                true);

            // The detection is marked as a Close recovery, with the outcome taken from the retry
            // loop.
            result.UpdateRecovery(detection, statusSuccess, InterferenceRecoverType.Close);
        }

        // Popup without targets, check if we can close it using ESC key
        foreach (var detection in validDetections.Where(d => d.Targets is not { Length: > 0 } && d.PopupTarget?.PopupTargetNodeX != null))
        {
            // No ButtonsOrder is given, and AI is off for this request.
            var request = new PopupHandleRequest
            {
                PopupInformation = detection,
                WaitForPopupCloseTimeout = WaitForPopupTimeout,
                EnableAI = false,
            };
            var popupResult = await _runtimePopupHandlerService.HandlePopupsAsync(request, token);
            _logger.Debug?.Write($"Closing popup without target with ESC Key result: {popupResult}");
            // The detection is recorded with success true whatever popupResult holds; that result
            // is only logged. A detection with neither targets nor a popup node is not handled by
            // either loop.
            result.UpdateRecovery(detection, true, InterferenceRecoverType.Close);
        }

        return result;
    }
}
