/*
 * Captures a screenshot of a UI node by choosing a capture mode from configuration and the
 * request, trying that mode, and retrying once with the configured default mode if the chosen mode
 * yields no image. The public TakeScreenshotAsync resolves the mode and, when enabled, a
 * substitute application screenshot node. It then calls the private overload, which builds the
 * capture data, may suspend topmost windows, and turns any capture exception into telemetry, an
 * error log and a null result. A null image after the retry raises an exception. Otherwise, with
 * debug detections on, the node may be highlighted and the image is persisted.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models.ActivityActions;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// A Windows specific implementation for <see cref="IScreenshotService"/>
    /// </summary>
    internal class ScreenshotService : IScreenshotService
    {
        private readonly IDriverAsyncService _driverService;
        private readonly IDriverAsyncBrowserService _driverAsyncBrowserService;
        private readonly IActivityActionService _activityActionService;
        private readonly ISemanticTelemetryService _telemetryService;
        private readonly IConfigService _configService;
        private readonly ITaggedLogger _logger;
        private readonly IApplicationScreenshotNodeProvider _applicationScreenshotNodeProvider;
        private readonly IPersistenceService _persistingService;
        private readonly IUiHighlightService _uiHighlightService;
        private readonly IApplicationWindowsService _applicationWindowsService;

        public ScreenshotService(
            IDriverAsyncService driverService,
            IDriverAsyncBrowserService driverAsyncBrowserService,
            IActivityActionService activityActionService,
            ISemanticTelemetryService telemetryService,
            IConfigService configService,
            IApplicationScreenshotNodeProvider applicationScreenshotNodeProvider,
            IPersistenceService persistingService,
            IUiHighlightService uiHighlightService,
            IApplicationWindowsService applicationWindowsService,
            ITaggedLoggerFactory factory)
        {
            _driverService = driverService;
            _driverAsyncBrowserService = driverAsyncBrowserService;
            _activityActionService = activityActionService;
            _telemetryService = telemetryService;
            _configService = configService;
            _applicationScreenshotNodeProvider = applicationScreenshotNodeProvider;
            _persistingService = persistingService;
            _uiHighlightService = uiHighlightService;
            _applicationWindowsService = applicationWindowsService;
            _logger = factory.Create<ScreenshotService>();
        }

        /// <summary>
        /// A mode is chosen only when the driver reports no clipping region for the node; otherwise
        /// the configured default (PrintWindow or Default) is used on the requested node.
        /// </summary>
        public async Task<ITakeScreenshotResult?> TakeScreenshotAsync(TakeScreenshotRequest request)
        {
            var perfLogger = _logger.GetPerformanceLogger();
            perfLogger.StepStart();
            var settings = _configService.Get().Settings;
            var defaultMode = settings.EnablePrintWindowScreenshot ? TakeScreenshotMode.PrintWindow : TakeScreenshotMode.Default;
            var screenshotMode = defaultMode;
            var isAppScreenshotNode = false;
            var node = request.Node;
            var isBrowser = request.IsBrowser;
            var enableScreenshotDefinitions = request.EnableScreenshotDefinitions;
            var hideTopMostAppWindows = request.HideTopMostAppWindows;
            var delayBefore = request.DelayBefore;

            if (!_driverService.GetClippingRegion(node).HasValue)
            {
                if (isBrowser)
                {
                    // For browsers the default is rebased onto the browser variants, and
                    // screenshotMode is reassigned below, so only this branch can make the tried
                    // mode differ from defaultMode.
                    defaultMode = settings.EnablePrintWindowScreenshot ? TakeScreenshotMode.BrowserPrintWindow : TakeScreenshotMode.Browser;
                    var enableDebuggerScreenshot = settings.EnableDebuggerScreenshot;

                    if (enableDebuggerScreenshot)
                    {
                        // Debugger mode is used only when settings enable it and the browser
                        // reports support for this node.
                        enableDebuggerScreenshot = await _driverAsyncBrowserService.IsDebuggerSupportedAsync(node);
                    }

                    screenshotMode = enableDebuggerScreenshot ? TakeScreenshotMode.Debugger : defaultMode;
                }
                else if (enableScreenshotDefinitions)
                {
                    // A found screenshot node replaces the requested node for both the capture and
                    // the later highlight; the mode stays the default, so no retry can happen on
                    // this path.
                    var screenshotNode = await _applicationScreenshotNodeProvider.TryGetScreenshotNode(node);
                    if (screenshotNode is not null)
                    {
                        isAppScreenshotNode = true;
                        node = screenshotNode;
                    }
                }
            }

            perfLogger.Debug?.Write($"TakeScreenshotMode ::: {screenshotMode}");

            var screenshotResult = await TakeScreenshotAsync(node, screenshotMode, hideTopMostAppWindows, delayBefore);

            // A retry happens only when a non-default mode was tried. Example: debugger
            // screenshots are enabled, PrintWindow is off and the browser supports the debugger,
            // so Debugger is tried first; if its image is null, Browser is tried once.
            if (screenshotResult?.Image is null && screenshotMode != defaultMode)
            {
                perfLogger.Debug?.Write($"TakeScreenshot with ::: {screenshotMode} FAILED, fallback to {defaultMode}");
                screenshotMode = defaultMode;
                screenshotResult = await TakeScreenshotAsync(node, screenshotMode, hideTopMostAppWindows, delayBefore);
            }

            if (screenshotResult?.Image is null)
            {
                // The private overload does not throw, so a null result or image from every
                // attempt surfaces here as the only failure.
                throw new Exception("Failed to capture screenshot.");
            }

            perfLogger.Debug?.Write($"TakeScreenshotResult ::: Region={screenshotResult.ScreenshotArea}, Size={screenshotResult.Image.Width}x{screenshotResult.Image.Height}");

            perfLogger.StepEnd();

            if (settings.EnableDebugDetections)
            {
                // The highlight task is not awaited, so the red 1.5 second highlight does not hold
                // up the return; BrowserPrintWindow and Debugger captures are not highlighted.
                if (isAppScreenshotNode || screenshotMode == TakeScreenshotMode.Browser)
                {
                    _uiHighlightService.HighlightAsync(node, Color.Red, TimeSpan.FromSeconds(1.5)).DoNotAwait();
                }

                await _persistingService.SaveScreenshotAsync(screenshotResult.Image);
            }

            return screenshotResult;
        }

        private async Task<ITakeScreenshotResult?> TakeScreenshotAsync(
            IUiNodeX node,
            TakeScreenshotMode screenshotMode,
            bool hideTopMostAppWindows,
            int delayBefore)
        {
            // BringAppIntoView is true only for Default and Browser, and it also gates hiding
            // topmost windows below.
            var data = new TakeScreenshotData
            {
                NodeX = node,
                DelayBefore = delayBefore,
                Mode = NFileNameMode.NoMode,
                ScrollElementInView = false,
                BringAppIntoView = screenshotMode is TakeScreenshotMode.Default or TakeScreenshotMode.Browser,
                ScreenshotMode = screenshotMode,
                Timeout = 10000
            };

            if (screenshotMode is TakeScreenshotMode.Debugger or TakeScreenshotMode.DebuggerFullPage)
            {
                // Debugger captures target the node's top parent, keeping the node itself when no
                // parent is returned.
                data.NodeX = await _driverService.GetTopParentAsync(node) ?? node;
            }

            // The container is disposed when this method returns, so whatever DisableTopMostAsync
            // sets up lasts only for this capture attempt.
            using var disposableContainer = hideTopMostAppWindows && data.BringAppIntoView ? await _applicationWindowsService.DisableTopMostAsync() : null;

            try
            {
                return await _activityActionService.TakeScreenshotAsync(data);
            }
            catch (Exception ex)
            {
                // Failures are reported and swallowed so that the caller can fall back to the
                // default mode.
                _telemetryService.SendException(ex);
                _logger.Error?.Write($"{nameof(TakeScreenshotAsync)} ::: Failed to capture screenshot with ScreenshotMode={data.ScreenshotMode}: {ex}");
            }

            return null;
        }
    }
}
