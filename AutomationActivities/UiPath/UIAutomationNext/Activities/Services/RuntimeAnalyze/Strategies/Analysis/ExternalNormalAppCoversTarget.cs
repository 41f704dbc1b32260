/*
 * Reports non-topmost windows found relative to the target application's main window (the log
 * calls them windows above it) that overlap the target region. DoAnalyzeAsync builds a
 * WindowFinder from the main window's process and lists windows for the main window's handle,
 * keeping only those that are not topmost. GetExternalNormalPopups keeps each window that resolves
 * to a UI node, is not minimized, is visible and covers TargetRegion, and names it after its
 * application. All hits are gathered into one NormalAppOverDetection, which the base class then
 * filters for overlay windows.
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

[Guid("6D2715A6-09B6-4B09-B52C-8FA18EA1A41B")]
internal class ExternalNormalAppCoversTarget : ExternalAppCoversTarget
{
    private readonly IDriverService _driverService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IDriverApplicationService _driverApplicationService;

    public ExternalNormalAppCoversTarget(IRuntimeAnalyzerConfigService configService,
        IDriverService driverService,
        IDriverAsyncService driverAsyncService,
        IDriverApplicationService driverApplicationService,
        IPopupDetectionUtils popupDetectionUtils,
        ITaggedLoggerFactory logger,
        IWin32Service win32Service) : base(configService, popupDetectionUtils, logger.Create<ExternalNormalAppCoversTarget>(),
        win32Service, driverAsyncService)
    {
        _driverService = driverService;
        _driverAsyncService = driverAsyncService;
        _driverApplicationService = driverApplicationService;
    }

    protected override async Task<bool> CanExecute()
    {
        return (await ConfigService.GetAIRobotConfig()).GetStrategyConfig<ExternalNormalAppCoversTargetConfig>().Enabled;
    }

    protected override async Task<AnalysisInformation> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CancellationToken token)
    {
        // AppCard was set by the base class before this runs. The finder uses the main window's
        // process id with child processes included and all window properties requested.
        var finder = new WindowFinder(
            new ApplicationProcessInfo(AppCard.MainWindow.ProcessId
            )
            {
                IncludeChildProcesses = true
            },
            WindowProperties.All
        );

        var mainWindow = AppCard.MainWindow;
        var hWnd = (IntPtr)await _driverAsyncService.GetAttributeAsync<int>(mainWindow.NodeX, UiNodeAttribute.WindowHandle);

        // Topmost windows are excluded here, so only normal z-order windows are checked.
        var windows = finder.GetGlobalWindows(hWnd)
            .Where(w => !w.IsTopMost())
            .ToList();

        Logger.Debug?.Write($"No. of normal windows above: {windows.Count}");

        var popups = await GetExternalNormalPopups(windows, token);
        token.ThrowIfCancellationRequested();

        // Null here and an empty list after base filtering both lead AnalyzeAsync to return null.
        if (popups.Count == 0)
        {
            return null;
        }

        return new AnalysisInformation(this)
        {
            Detections = popups
        };
    }

    private async Task<IList<DetectionBase>> GetExternalNormalPopups(IEnumerable<IWindowInfo> windows, CancellationToken token)
    {
        // check all visible windows that are not minimized if they overlap.
        var popupInformation = new List<DetectionBase>();
        // A single detection collects every overlapping window instead of one detection per
        // window.
        var externalPopups = new NormalAppOverDetection
        {
            Popups = new List<AppOverDetectionPopup>()
        };

        foreach (var window in windows)
        {
            Logger.Debug?.Write($"Checking process id {window.ProcessId}");

            // The native handle is narrowed to int for the driver; windows that give no node are
            // skipped.
            var popupNode = _driverService.GetFromWindowHandle((int)window.Handle);

            if (popupNode == null)
            {
                Logger.Debug?.Write($"No valid handle for process id {window.ProcessId}");
                continue;
            }

            if (await _driverAsyncService.IsMinimizedAsync(popupNode))
            {
                Logger.Debug?.Write($"Window from process {window.ProcessId} is minimized");
                continue;
            }

            if (!_driverService.IsVisible(popupNode))
            {
                Logger.Debug?.Write($"Window from process {window.ProcessId} is not visible");
                continue;
            }

            // TargetRegion is the region resolved by the base class, either the target's or the
            // application's position depending on settings.
            if (!await PopupDetectionUtils.PopupCoversTargetRegion(TargetRegion, popupNode))
            {
                Logger.Debug?.Write($"Popup with Process id {window.ProcessId} doesn't overlap target");
                continue;
            }

            var externalPopup = new AppOverDetectionPopup
            {
                Node = popupNode
            };
            // The name prefers ApplicationName and falls back to the window title. If no
            // application is created, ProcessPopupName stays unset and the base exception message
            // leaves that window out of its name list.
            var app = await _driverApplicationService.CreateApplicationAsync(popupNode, token);
            if (app is not null)
            {
                externalPopup.ProcessPopupName = !app.ApplicationName.IsNullOrEmpty()
                    ? app.ApplicationName
                    : app.Title;
            }

            externalPopups.Popups.Add(externalPopup);
        }

        // The detection is added only when at least one window overlapped; otherwise an empty list
        // is returned.
        if (externalPopups.Popups.Count > 0)
        {
            popupInformation.Add(externalPopups);
        }

        return popupInformation;
    }
}
