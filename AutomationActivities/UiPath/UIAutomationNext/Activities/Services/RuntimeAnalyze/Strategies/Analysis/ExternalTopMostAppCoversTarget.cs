/*
 * Finds top-most windows that sit above the target application's main window and cover the target
 * region, reporting one detection per such window. DoAnalyzeAsync reads the main window handle
 * through the driver. It then asks a WindowFinder, built from the main window's process with child
 * processes included, for the global windows on the top side of that handle, and keeps those
 * flagged top-most. GetExternalTopMostPopups drops windows the driver can't resolve, minimized
 * ones, the taskbar, invisible ones and those not covering TargetRegion. For each remaining window
 * it captures an image and a display name.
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
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Win32;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis;

[Guid("1B4094F1-04C7-42D4-B13B-F476142342E2")]
internal class ExternalTopMostAppCoversTarget : ExternalAppCoversTarget
{
    private readonly IDriverService _driverService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IDriverApplicationService _driverApplicationService;
    private readonly IPopupInformationService _popupInformationService;

    /// <summary>
    /// driverAsyncService is both kept here and passed to the base class; the logger passed on is
    /// tagged for this type.
    /// </summary>
    public ExternalTopMostAppCoversTarget(
        IRuntimeAnalyzerConfigService configService,
        IDriverService driverService,
        IDriverAsyncService driverAsyncService,
        IDriverApplicationService driverApplicationService,
        IPopupDetectionUtils popupDetectionUtils,
        IPopupInformationService popupInformationService,
        ITaggedLoggerFactory logger,
        IWin32Service win32Service)
        : base(configService, popupDetectionUtils, logger.Create<ExternalTopMostAppCoversTarget>(), win32Service, driverAsyncService)
    {
        _driverService = driverService;
        _driverAsyncService = driverAsyncService;
        _driverApplicationService = driverApplicationService;
        _popupInformationService = popupInformationService;
    }

    /// <summary>
    /// The strategy runs only when the Enabled flag of ExternalTopMostAppCoversTargetConfig in the
    /// AI robot config is set.
    /// </summary>
    protected override async Task<bool> CanExecute()
    {
        var config = await ConfigService.GetAIRobotConfig();
        return config.GetStrategyConfig<ExternalTopMostAppCoversTargetConfig>().Enabled;
    }

    protected override async Task<AnalysisInformation> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CancellationToken token)
    {
        var windowFinder = new WindowFinder(
            new ApplicationProcessInfo(AppCard.MainWindow.ProcessId)
            {
                IncludeChildProcesses = true
            },
            WindowProperties.ExtendedStyle);

        var mainWindow = AppCard.MainWindow;
        // The WindowHandle attribute comes back as an int and is converted to IntPtr for the
        // window finder.
        var mainWindowHandle = (IntPtr)await _driverAsyncService.GetAttributeAsync<int>(mainWindow.NodeX, UiNodeAttribute.WindowHandle);

        var globalWindows = windowFinder.GetGlobalWindows(mainWindowHandle, ZOrderType.Top);
        // Of the windows the finder returns, only those flagged top-most go on to the popup
        // checks.
        var topMostWindows = globalWindows.Where(w => w.IsTopMost()).ToList();

        Logger.Debug?.Write($"No. of top most windows above: {topMostWindows.Count}");

        var popups = await GetExternalTopMostPopups(topMostWindows, token);

        // Cancellation is checked here only after every window has been examined; inside the loop
        // the token reaches CreateApplicationAsync alone.
        token.ThrowIfCancellationRequested();

        // An empty list means nothing covers the target, so the strategy returns null rather than
        // an empty analysis.
        if (popups.Count == 0)
        {
            return null;
        }

        return new AnalysisInformation(this)
        {
            Detections = popups
        };
    }

    private async Task<IList<DetectionBase>> GetExternalTopMostPopups(IEnumerable<IWindowInfo> windows, CancellationToken token)
    {
        var popupInformation = new List<DetectionBase>();

        // Each window must pass every check below in turn; the first one it fails skips it with a
        // debug log naming its process id.
        foreach (var window in windows)
        {
            Logger.Debug?.Write($"Checking top most process id {window.ProcessId}");

            var popupNode = _driverService.GetFromWindowHandle((int)window.Handle);

            if (popupNode == null)
            {
                Logger.Debug?.Write($"No valid handle for process id {window.ProcessId}");
                continue;
            }

            if (await _driverAsyncService.IsMinimizedAsync(popupNode))
            {
                Logger.Debug?.Write($"Window from process {window.ProcessId} is minimized"); // skip minimized applications
                continue;
            }

            if (_driverService.IsWindowsTaskbar(popupNode))
            {
                Logger.Debug?.Write($"Skipping taskbar with process id {window.ProcessId}"); // skip windows taskbar
                continue;
            }

            if (!_driverService.IsVisible(popupNode))
            {
                Logger.Debug?.Write($"Window from process {window.ProcessId} is not visible");
                continue;
            }

            if (!(await PopupDetectionUtils.PopupCoversTargetRegion(TargetRegion, popupNode)))
            {
                Logger.Debug?.Write($"Popup with Process id {window.ProcessId} doesn't overlap target");
                continue;
            }

            // This may yield null; the popup is still reported then, but without a
            // ProcessPopupName.
            var popupTarget = await _driverApplicationService.CreateApplicationAsync(popupNode, token);

            var popupApp = new AppOverDetectionPopup
            {
                Node = popupNode,
                AppElements = new PopupDetection
                {
                    Image = await _popupInformationService.GetPopupImageAsync(popupNode)
                }
            };

            if (popupTarget != null)
            {
                // The application name is used unless it is null or empty, so an app with name ""
                // and title "Notes" is reported as "Notes".
                popupApp.ProcessPopupName = !popupTarget.ApplicationName.IsNullOrEmpty()
                    ? popupTarget.ApplicationName
                    : popupTarget.Title;
            }

            // Each covering window becomes its own TopMostAppOverDetection holding exactly one
            // popup, so three covering windows yield three detections.
            popupInformation.Add(new TopMostAppOverDetection
            {
                Popups = new List<AppOverDetectionPopup>(1) { popupApp }
            });
        }

        return popupInformation;
    }
}
