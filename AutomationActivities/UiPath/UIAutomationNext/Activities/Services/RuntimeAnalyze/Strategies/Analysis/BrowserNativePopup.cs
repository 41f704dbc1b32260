/*
 * Detects a native browser dialog that is open over the target browser when an activity fails, and
 * turns such detections into popup exceptions. AnalyzeAsync runs a chain of guards and returns
 * null at the first one that fails: the strategy must be enabled in config, the target must be
 * local, the target app node must be known, the app must be a browser, and there must be an active
 * dialog with a resolvable selector. Only after all of these pass does it collect the popup data.
 * It then adds the dialog's own application, its position and the original window target, and
 * returns the popup as the single detection. GenerateExceptionFromDetection later maps those
 * detections to an exception whose type depends on the original failure.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis;

using Configs;
using Configs.Strategies;
using Contracts;
using Contracts.Models;
using Design.CommonConverters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Properties;

[Guid("B9D67B27-7BC4-4977-9ECF-72E32A11C75C")]
internal class BrowserNativePopup(
    IRuntimeAnalyzerConfigService configService,
    IDriverAsyncService driverAsyncService,
    IDriverApplicationService driverApplicationService,
    IPopupInformationService popupInformationService,
    IDriverBrowserService driverBrowserService,
    ITaggedLoggerFactory loggerFactory) : IFaultAnalyzer
{
    private readonly IDriverAsyncService _driverAsyncService = driverAsyncService;
    private readonly IDriverApplicationService _driverApplicationService = driverApplicationService;
    private readonly IDriverBrowserService _driverBrowserService = driverBrowserService;
    private readonly IPopupInformationService _popupInformationService = popupInformationService;
    private readonly IRuntimeAnalyzerConfigService _configService = configService;
    private readonly ITaggedLogger _logger = loggerFactory.Create<BrowserNativePopup>();

    public async Task<Models.AnalysisInformation?> AnalyzeAsync(
        ActivityRuntimeTargetContext runtimeData,
        CollectDataSettings settings,
        CancellationToken token)
    {
        _logger.Debug?.Write("Analyzing for BrowserNativePopup");
        // The config is fetched on each call and kept in a local variable, so each analysis checks
        // Enabled against the current config.
        var config = (await _configService.GetAIRobotConfig()).GetStrategyConfig<BrowserNativePopupConfig>();
        if (!config.Enabled) return null;
        // Remote targets are skipped because the dialog lookup below works directly on the local
        // TargetAppNode.
        if (runtimeData.IsRemoteTarget || runtimeData.IsRemoteTargetApp)
        {
            _logger.Debug?.Write("Skipping due to remote target");
            return null;
        }
        if (runtimeData.TargetAppNode == null)
        {
            _logger.Debug?.Write("Target app node is null");
            return null;
        }
        var isBrowser = await _driverAsyncService.IsBrowserAsync(runtimeData.TargetAppNode);
        _logger.Debug?.Write($"isBrowser: {isBrowser}");
        if (!isBrowser) return null;
        var popupNode = _driverBrowserService.GetBrowserActiveDialog(runtimeData.TargetAppNode);
        if (popupNode == null)
        {
            _logger.Debug?.Write("No browser dialog detected");
            return null;
        }
        // If no selector can be obtained for the dialog, nothing is detected, and the data
        // collection below never runs.
        var popupNodeSelector = await _driverAsyncService.GetSelectorSafeAsync(popupNode);
        _logger.Debug?.Write($"popupNodeSelector: {popupNodeSelector}");
        if (popupNodeSelector == null) return null;
        // Cancellation is checked before each costly collection step and throws
        // OperationCanceledException instead of returning null.
        token.ThrowIfCancellationRequested();
        var popup = await _popupInformationService.CollectPopupDataAsync(popupNode, settings.CollectImages, token);
        if (popup == null)
        {
            _logger.Debug?.Write("Nothing to collect");
            return null;
        }
        token.ThrowIfCancellationRequested();
        // Either result may be null; the null-conditional conversions below then leave the
        // matching DTO fields null instead of throwing.
        var popupTargetApp = await _driverApplicationService.CreateApplicationAsync(popupNode, token);
        var position = await _driverAsyncService.GetPositionAsync(popupNode, token);
        popup.PopupTarget = new NativePopupTargetInfo()
        {
            PopupTarget = popupTargetApp?.ToTargetAppDto(),
            PopupTargetNodeX = popupNode
        };
        // WindowTarget records the app the activity targeted, while PopupTarget above describes
        // the dialog itself.
        popup.WindowTarget = runtimeData.TargetApp?.ToTargetAppDto();
        popup.Position = position?.ToRectangleDto();
        return new Models.AnalysisInformation(this)
        {
            Detections = [popup]
        };
    }

    public UiAutomationException? GenerateExceptionFromDetection(IEnumerable<Models.DetectionBase> detections,
        Exception? initialException, CancellationToken token)
    {
        if (!detections.Any()) return null;

        if (initialException == null)
        {
            // This path returns no inner exception and sets no PopupInfo.
            return new BrowserAlertDetectedException(UiPath_UIAutomationNext.BrowserExecuteBlockedByPopupException);
        }

        // The check compares exact types, so a subclass of NodeNotFoundException or
        // RuntimeFindException gets the execute-blocked exception, not FindTargetBlockedException.
        PopupDetectedException exceptionFromPopup = IsFindException(initialException.GetType())
            ? new FindTargetBlockedException(UiPath_UIAutomationNext.BrowserFindBlockedByPopupException, initialException)
            : new BrowserAlertDetectedException(
                UiPath_UIAutomationNext.BrowserExecuteBlockedByPopupException,
                initialException);

        // OfType drops any detection that is not a PopupDetection, so this list can be empty even
        // though detections was not.
        exceptionFromPopup.PopupInfo = detections.OfType<Models.PopupDetection>().ToList();
        return exceptionFromPopup;
    }

    private static bool IsFindException(Type type)
    {
        return type == typeof(NodeNotFoundException) || type == typeof(RuntimeFindException);
    }
}
