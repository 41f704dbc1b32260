/*
 * Attaches a browser debugger to a UI node for the lifetime of a disposable scope. When a feature
 * flag allows it, it then waits for the browser's debugger infobar to appear and stop moving. The
 * node is stored only when the driver reports debugger support, and Dispose detaches that stored
 * node. A separate no-op scope reports itself attached, with no banner, and does nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal class BrowserDebuggerScope : IBrowserDebuggerScope
    {
        private const string ChromeDebuggerBannerSelector = "<ctrl name='Infobar' role='dialog' text='&quot;UiPath * Automatio*' />";
        /// <summary>
        /// Edge is searched through its infobar container; every other browser type falls back to
        /// the Chrome selector.
        /// </summary>
        private const string EdgeDebuggerBannerSelector = "<ctrl name='Infobar Container' role='grouping' /><ctrl name='Infobar: &quot;UiPath * Automation*' role='dialog' />";
        /// <summary>
        /// Bounds the banner search, in milliseconds.
        /// </summary>
        private const int DebuggerBannerSearchTimeoutMS = 3000;
        
        private readonly IDriverAsyncBrowserService _driverAsyncBrowserService;
        private readonly IDriverService _driverService;
        private readonly IDriverExtensionInstallerService _driverExtensionService;

        private IUiNodeX _attachedNodeX;

        public BrowserDebuggerScope(
            IDriverAsyncBrowserService driverAsyncBrowserService,
            IDriverService driverService,
            IDriverExtensionInstallerService driverExtensionService)
        {
            _driverAsyncBrowserService = driverAsyncBrowserService;
            _driverService = driverService;
            _driverExtensionService = driverExtensionService;
        }

        public bool IsAttached => _attachedNodeX != null;

        public bool IsBannerVisible { get; private set; }

        /// <summary>
        /// Throws if a node is already attached. An unsupported debugger stores nothing and returns
        /// false, so a later call may try again; the banner wait runs only after a successful
        /// attach.
        /// </summary>
        public async Task<bool> AttachAsync(IUiNodeX nodeX, CancellationToken token)
        {
            if (IsAttached)
            {
                throw new InvalidOperationException("The scope is already attached to a node");
            }

            var isDebuggerSupported = await _driverAsyncBrowserService.AttachDebuggerAsync(nodeX);
            if (isDebuggerSupported)
            {
                _attachedNodeX = nodeX;
            }

            if (IsAttached)
            {
                await WaitDebuggerBannerAsync(token);
            }

            return isDebuggerSupported;
        }

        public void Dispose()
        {
            if (IsAttached)
            {
                // Dispose is synchronous, so the detach task is started and not awaited.
                _driverAsyncBrowserService.DetachDebuggerAsync(_attachedNodeX);
            }
        }

        /// <summary>
        /// Each step exits quietly: the flag is off, the extension status is unknown, the extension
        /// is not installed, there is no top parent, or no banner appears within the timeout. The
        /// search starts from the top-level parent, not the attached node.
        /// </summary>
        private async Task WaitDebuggerBannerAsync(CancellationToken token)
        {
            if (!Features.EnableDebuggerBannerDetection)
            {
                return;
            }

            var browserType = _driverService.GetBrowserType(_attachedNodeX);

            var status = await _driverExtensionService.GetExtensionInstallationStatusAsync(browserType.GetExtensionType());

            if (status is null)
            {
                return;
            }

            // This is the only path that explicitly sets IsBannerVisible to false; the other early
            // exits leave it unchanged.
            if (status != ExtensionInstallationStatus.Installed)
            {
                IsBannerVisible = false;
                return;
            }

            var parentNodeX = _driverService.GetTopParent(_attachedNodeX);

            if (parentNodeX is null)
            {
                return;
            }   

            var debuggerBannerNodeX = _driverService.FindFirstDescendant(
                parentNodeX,
                GetDebuggerBannerSelector(browserType),
                DebuggerBannerSearchTimeoutMS);

            if (debuggerBannerNodeX is not null)
            {
                IsBannerVisible = true;
                // Waits for the banner to reach a stable position before attach completes.
                await _driverService.WaitForStablePositionAsync(debuggerBannerNodeX, token);
            }
        }

        private static string GetDebuggerBannerSelector(NBrowserType browserType)
        {
            return browserType switch
            {
                NBrowserType.Edge => EdgeDebuggerBannerSelector,
                _ => ChromeDebuggerBannerSelector
            };
        }
    }

    /// <summary>
    /// Singleton with a private constructor; AttachAsync returns true and IsAttached is always
    /// true, so callers can proceed as if attached without a real debugger.
    /// </summary>
    internal sealed class NoOpBrowserDebuggerScope : IBrowserDebuggerScope
    {
        public static IBrowserDebuggerScope Instance { get; } = new NoOpBrowserDebuggerScope();

        public Task<bool> AttachAsync(IUiNodeX nodeX, CancellationToken token) => Task.FromResult(true);

        public void Dispose()
        {
        }

        private NoOpBrowserDebuggerScope() { }

        public bool IsBannerVisible => false;

        public bool IsAttached => true;
    }
}
