/*
 * Finds popup windows belonging to the target application's process tree that cover the activity's
 * target region, and reports them as detections. AnalyzeAsync checks the strategy config, remote
 * flags and the app node, then hands off to GetInternalPopupWindows. That method lists the process
 * windows in z-order and keeps popups that have a higher ZOrder than the main window or are owned
 * by it. It then drops overlays and popups that miss the target region, and collects the rest
 * through the popup utilities. GenerateExceptionFromDetection later wraps the detections in a
 * popup exception whose type depends on whether the original failure was a find error.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Win32;
using System.Linq;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis
{
    [Guid("40E56C79-AD3F-43F5-B1F2-1604F57A065E")]
    internal class InternalPopupWindowCoversApp : IFaultAnalyzer
    {
        private readonly IDriverService _driverService;
        private readonly IPopupDetectionUtils _popupDetectionUtils;
        private readonly IRuntimeAnalyzerConfigService _configService;
        private readonly IWin32Service _win32Service;
        private readonly ITaggedLogger _logger;

        public InternalPopupWindowCoversApp(
            IRuntimeAnalyzerConfigService configService,
            IDriverService driverService,
            IPopupDetectionUtils popupDetectionUtils,
            ITaggedLoggerFactory loggerFactory,
            IWin32Service win32Service)
        {
            _configService = configService;
            _driverService = driverService;
            _popupDetectionUtils = popupDetectionUtils;
            _win32Service = win32Service;
            _logger = loggerFactory.Create<InternalPopupWindowCoversApp>();
        }

        /// <summary>
        /// Returns null rather than an empty result when the strategy is disabled, the target is
        /// remote, the app node is missing or nothing was found, so only a non-empty detection list
        /// produces an AnalysisInformation.
        /// </summary>
        public async Task<AnalysisInformation> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CollectDataSettings settings, CancellationToken token)
        {
            _logger.Debug?.Write("Analyzing for InternalPopupWindowCoversApp");

            var aiConfiguration = await _configService.GetAIRobotConfig();
            var config = aiConfiguration.GetStrategyConfig<InternalPopupWindowCoversAppConfig>();
            if (!config.Enabled)
            {
                return null;
            }

            // Either remote flag ends the analysis before any local window enumeration starts.
            if (runtimeData.IsRemoteTarget || runtimeData.IsRemoteTargetApp)
            {
                _logger.Debug?.Write("Skipping due to remote target");
                return null;
            }

            var mainWindow = runtimeData.TargetAppNode;
            if (mainWindow == null)
            {
                _logger.Debug?.Write("Main window is null");
                return null;
            }

            var detections = await GetInternalPopupWindows(runtimeData, mainWindow, settings, token);
            if (!detections.Any())
            {
                _logger.Debug?.Write("No detections");
                return null;
            }

            return new AnalysisInformation(this) { Detections = detections };
        }

        /// <summary>
        /// Always returns a list and never null; it is empty when the target region is unknown or
        /// the main window is not among the enumerated windows.
        /// </summary>
        private async Task<IList<DetectionBase>> GetInternalPopupWindows(
            ActivityRuntimeTargetContext runtimeData,
            IUiNodeX mainWindow,
            CollectDataSettings settings,
            CancellationToken token)
        {
            var detections = new List<DetectionBase>();

            var targetRegion = await _popupDetectionUtils.GetTargetPosition(runtimeData, token);
            _logger.Debug?.Write($"Target region: {targetRegion}");

            if (targetRegion == null)
            {
                return detections;
            }

            var mainAppProcessId = await _driverService.GetAttributeIfExistsAsync<int>(mainWindow, UiNodeAttribute.ProcessId);
            // IncludeChildProcesses makes windows of child processes count as internal, so a
            // dialog hosted by a spawned process is still examined.
            var windowFinder = new WindowFinder(new ApplicationProcessInfo(mainAppProcessId)
            {
                IncludeChildProcesses = true
            }, WindowProperties.Basic);

            List<IWindowInfo> windowInfoList;

            // The boxed handle is unboxed as int and then widened to nint so it can be compared
            // with IWindowInfo.Handle.
            var targetHwnd = (nint)(int)await _driverService.GetAttributeAsync(mainWindow, UiNodeAttribute.WindowHandle, false, TimeoutToken.FromCancellationToken(token));

            windowInfoList = (await windowFinder.GetWindowsByZOrderAsync()).ToList();

            // The main window's own entry is needed for its ZOrder; without it the filter below
            // has no reference point.
            var targetWindowInfo = windowInfoList.FirstOrDefault(w => w.Handle == targetHwnd);

            if (targetWindowInfo == null)
            {
                _logger.Debug?.Write("Unable to find target window info. Aborting");
                return detections;
            }

            // Keeps a popup other than the main window when its ZOrder is higher or when the main
            // window owns it. For example, with the main window at ZOrder 3, an unowned popup at 5
            // is kept, an owned popup at 1 is kept, and an unowned popup at 1 is dropped.
            windowInfoList = windowInfoList.Where(w => w.IsPopup() && w.Handle != targetHwnd && (w.ZOrder > targetWindowInfo.ZOrder || targetWindowInfo.Handle == w.OwnerHandle)).ToList();
            _logger.Debug?.Write($"No. of popup windows by ZOrder: {windowInfoList.Count}");
            foreach (var popup in windowInfoList)
            {
                // The null check lets the analyzer run without a Win32 service, in which case no
                // window is treated as an overlay.
                if (_win32Service != null && _win32Service.IsOverlayWindow(popup.Handle))
                {
                    _logger.Debug?.Write($"Ignoring overlay in Process id {popup.ProcessId}");
                    continue;
                }

                var popupNode = _driverService.GetFromWindowHandle((int)popup.Handle);

                if (!await _popupDetectionUtils.PopupCoversTargetRegion(targetRegion, popupNode))
                {
                    _logger.Debug?.Write($"Popup with Process id {popup.ProcessId} doesn't overlap app");
                    continue;
                }

                // A null result from CollectAndCheckPopup leaves that popup out of the detections.
                var detection = await _popupDetectionUtils.CollectAndCheckPopup(runtimeData, popupNode, popup.Handle, settings, token);

                if (detection != null)
                {
                    _logger.Debug?.Write($"Adding popup with Process id {popup.ProcessId}");
                    detections.Add(detection);
                }
            }

            return detections;
        }

        /// <summary>
        /// Returns null for no detections. With no initial exception, or one that is not a find
        /// error, a DesktopAppPopupDetectedException is built; a NodeNotFoundException or
        /// RuntimeFindException gives a FindTargetBlockedException instead, with the original as
        /// the inner exception.
        /// </summary>
        public UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detections, System.Exception initialException, CancellationToken token)
        {
            if (!detections.Any())
            {
                return null;
            }

            if (initialException == null)
            {
                return new DesktopAppPopupDetectedException(
                    string.Format(UiPath_UIAutomationNext.DesktopExecuteBlockedByPopupException, string.Empty), null);
            }

            PopupDetectedException exception;
            if (!IsFindException(initialException.GetType()))
            {
                exception = new DesktopAppPopupDetectedException(
                    string.Format(UiPath_UIAutomationNext.DesktopExecuteBlockedByPopupException, string.Empty), initialException);
            }
            else
            {
                exception =
                    new FindTargetBlockedException(
                        string.Format(UiPath_UIAutomationNext.DesktopFindBlockedByPopupException, string.Empty), initialException);
            }

            // Only PopupDetection items are copied into PopupInfo; any other detection type is
            // left out.
            exception.PopupInfo = detections.OfType<PopupDetection>().ToList();
            return exception;
        }

        private static bool IsFindException(System.Type type)
        {
            // Compares exact types, so exceptions derived from these two are not treated as find
            // errors.
            return type == typeof(NodeNotFoundException) || type == typeof(RuntimeFindException);
        }
    }
}
