/*
 * Detects a modal popup blocking a local desktop application that is not a browser, and turns such
 * a detection into an automation exception. AnalyzeAsync passes a chain of early exits: strategy
 * disabled, remote target, missing target node, browser app. It then asks Win32 for the active
 * popup of the app's window and falls back to a UI Automation search when there is none. The found
 * popup is handed to the popup utilities for collection. GenerateExceptionFromDetection later
 * takes those detections and picks a find-blocked or execute-blocked exception from the type of
 * the original failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis;

[Guid("02205756-729A-4849-BA59-2403F986C48C")]
internal class DesktopAppModalPopup : IFaultAnalyzer
{
    private readonly IDriverService _driverService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IWin32Service _win32Service;
    private readonly IRuntimeAnalyzerConfigService _configService;
    private readonly IPopupDetectionUtils _popupDetectionUtils;
    private readonly ITaggedLogger _logger;

    public DesktopAppModalPopup(IRuntimeAnalyzerConfigService configService,
        IDriverService driverService,
        IDriverAsyncService driverAsyncService,
        IWin32Service win32Service,
        IPopupDetectionUtils popupDetectionUtils,
        ITaggedLoggerFactory loggerFactory)
    {
        _configService = configService;
        _driverService = driverService;
        _driverAsyncService = driverAsyncService;
        _win32Service = win32Service;
        _popupDetectionUtils = popupDetectionUtils;
        _logger = loggerFactory.Create<DesktopAppModalPopup>();
    }

    public async Task<AnalysisInformation> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData,
        CollectDataSettings settings,
        CancellationToken token)
    {
        _logger.Debug?.Write("Analyzing for DesktopAppModalPopup");
        // Every skip path returns null, the same result as finding no popup.
        if (!(await _configService.GetAIRobotConfig())
                .GetStrategyConfig<DesktopAppModalPopupConfig>().Enabled)
        {
            return null;
        }

        if (runtimeData.IsRemoteTarget
            || runtimeData.IsRemoteTargetApp)
        {
            _logger.Debug?.Write("Skipping due to remote target");
            return null;
        }

        if (runtimeData.TargetAppNode is null)
        {
            _logger.Debug?.Write("Target app node is null");
            return null;
        }

        bool isBrowser = await _driverAsyncService.IsBrowserAsync(runtimeData.TargetAppNode);
        _logger.Debug?.Write($"IsBrowser: {isBrowser}");
        if (isBrowser)
        {
            return null;
        }

        // The window handle attribute is read as a 32-bit int and widened to IntPtr for the Win32
        // lookup.
        var hWnd = (IntPtr)await _driverAsyncService.GetAttributeAsync<int>(runtimeData.TargetAppNode,
            UiNodeAttribute.WindowHandle);

        IntPtr popupHwnd = _win32Service.GetActivePopupForWindow(hWnd);
        // If Win32 reports no active popup (IntPtr.Zero), a UI Automation search under the target
        // app node is used instead. In that case popupHwnd stays zero and is passed as zero to
        // CollectAndCheckPopup below.
        var popup =
            popupHwnd == IntPtr.Zero
                ? await _popupDetectionUtils.GetUiaPopup(runtimeData.TargetAppNode, token)
                : _driverService.GetFromWindowHandle((int)popupHwnd);

        if (popup is null)
        {
            _logger.Debug?.Write("No popup window found in app.");
            return null;
        }

        var popupInformation = await _popupDetectionUtils.CollectAndCheckPopup(runtimeData,
            popup,
            popupHwnd,
            settings,
            token);

        if (popupInformation == null)
        {
            _logger.Debug?.Write("No popup information collected.");
            return null;
        }

        // Cancellation is checked only after collection, so a cancel during collection throws here
        // instead of returning a detection.
        token.ThrowIfCancellationRequested();

        return new AnalysisInformation(this)
        {
            Detections = new List<DetectionBase>()
            {
                popupInformation
            }
        };
    }

    /// <summary>
    /// An empty detection list gives null. Without an initial exception, an execute-blocked
    /// exception is built with no inner exception and no PopupInfo attached. The message slot is
    /// always filled with an empty string, so no application names appear.
    /// </summary>
    public UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detections,
        Exception initialException,
        CancellationToken token)
    {
        if (!detections.Any())
        {
            return null;
        }

        if (initialException is null)
        {
            return new DesktopAppPopupDetectedException(string.Format(UiPath_UIAutomationNext.DesktopExecuteBlockedByPopupException,
                    string.Empty),
                null);
        }

        // Find failures become FindTargetBlockedException and all other failures become
        // DesktopAppPopupDetectedException, both wrapping the original exception.
        PopupDetectedException e = !IsFindException(initialException.GetType())
            ? new DesktopAppPopupDetectedException(string.Format(
                    UiPath_UIAutomationNext.DesktopExecuteBlockedByPopupException,
                    string.Empty),
                initialException)
            : new FindTargetBlockedException(string.Format(
                    UiPath_UIAutomationNext.DesktopFindBlockedByPopupException,
                    string.Empty),
                initialException);

        // Only PopupDetection entries are attached; detections of other types are dropped from
        // PopupInfo.
        e.PopupInfo = detections.OfType<PopupDetection>().ToList();
        return e;
    }

    private static bool IsFindException(Type type)
    {
        // The types are compared exactly, so exceptions derived from these two types are not
        // treated as find failures.
        return type == typeof(NodeNotFoundException) || type == typeof(RuntimeFindException);
    }
}
