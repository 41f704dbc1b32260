/*
 * Detects a visible built-in Windows UWP system window that lies over the automation target and
 * reports it as one detection. CanExecute gates the strategy on its own config flag.
 * DoAnalyzeAsync calls GetPopupIfAnySystemUwAppIsVisible, which looks up each name in
 * WindowConstants.UWPApps.SystemWindowsNames under the CoreWindow class. A window is kept only if
 * Win32Service reports it visible and PopupDetectionUtils says it covers TargetRegion, and the
 * detection then carries a screenshot of that window.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Win32;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis;

[Guid("45A92F35-ECBD-41D5-AA52-E09D6232A156")]
internal class ExternalSystemUWPAppCoversTarget : ExternalAppCoversTarget
{
    private readonly IDriverService _driverService;
    private readonly IPopupInformationService _popupInformationService;
    private readonly IWindowsRegistryService _windowsRegistryService;

    /// <summary>
    /// Only the driver, popup-information and registry services are kept here; the rest go to the
    /// base class along with a logger tagged for this type.
    /// </summary>
    public ExternalSystemUWPAppCoversTarget(
        IRuntimeAnalyzerConfigService configService,
        IDriverService driverService,
        IPopupInformationService popupInformationService,
        IWindowsRegistryService windowsRegistryService,
        IPopupDetectionUtils popupDetectionUtils,
        ITaggedLoggerFactory logger,
        IWin32Service win32Service,
        IDriverAsyncService driverAsyncService)
        : base(configService, popupDetectionUtils, logger.Create<ExternalSystemUWPAppCoversTarget>(), win32Service, driverAsyncService)
    {
        _driverService = driverService;
        _popupInformationService = popupInformationService;
        _windowsRegistryService = windowsRegistryService;
    }

    /// <summary>
    /// The strategy runs only when the Enabled flag of ExternalSystemUWPAppCoversTargetConfig in
    /// the AI robot config is set.
    /// </summary>
    protected override async Task<bool> CanExecute()
    {
        var config = await ConfigService.GetAIRobotConfig();
        return config.GetStrategyConfig<ExternalSystemUWPAppCoversTargetConfig>().Enabled;
    }

    /// <summary>
    /// Cancellation is checked only after the window search has finished. A null result means no
    /// system window covers the target, so nothing is reported.
    /// </summary>
    protected override async Task<AnalysisInformation> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CancellationToken token)
    {
        var popup = await GetPopupIfAnySystemUwAppIsVisible();

        token.ThrowIfCancellationRequested();

        if (popup is null)
        {
            return null;
        }

        return new AnalysisInformation(this)
        {
            Detections = new List<DetectionBase> { popup }
        };
    }

    private async Task<DetectionBase> GetPopupIfAnySystemUwAppIsVisible()
    {
        // Before Windows 8 there are no UWP system windows to look for, so the search ends with no
        // detection.
        if (!_windowsRegistryService.IsWindows8OrLater())
        {
            return null;
        }

        // Names are tried in list order and the first visible covering window wins, so at most one
        // popup is reported.
        foreach (var windowName in WindowConstants.UWPApps.SystemWindowsNames)
        {
            // FindWindow returns IntPtr.Zero when no top-level window has this class and title;
            // the check below filters that out.
            var handle = NativeMethods.FindWindow("Windows.UI.Core.CoreWindow", windowName);

            if (handle != IntPtr.Zero && Win32Service.IsSystemUwpVisible(handle))
            {
                Logger.Debug?.Write($"System UWP app {windowName} is visible");

                var popupNode = _driverService.GetFromWindowHandle((int)handle);

                if (!(await PopupDetectionUtils.PopupCoversTargetRegion(TargetRegion, popupNode)))
                {
                    Logger.Debug?.Write($"System UWP app {windowName} doesn't overlap target");
                    continue;
                }

                return new SystemUWPAppOverDetection
                {
                    Popups = new List<AppOverDetectionPopup>
                    {
                        new()
                        {
                            Node = popupNode,
                            ProcessPopupName = "System " + windowName,
                            AppElements = new PopupDetection
                            {
                                Image = await _popupInformationService.GetPopupImageAsync(popupNode)
                            }
                        }
                    }
                };
            }
        }

        // Reached when no name matched a visible covering window; awaiting this yields null, and
        // DoAnalyzeAsync then returns no analysis.
        return await Task.FromResult<SystemUWPAppOverDetection>(null);
    }
}
