using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The driver's browser operations, on the browser that a node of a page hands out. Browsers
    /// are started by the driver's system object; without one, opening a browser throws
    /// NotSupportedException.
    /// </summary>
    internal class DriverBrowserService : IDriverBrowserService
    {
        private const int OpenBrowserTimeoutMs = 30000;

        private readonly IUiSystem _uiSystem;

        public DriverBrowserService(IUiSystem uiSystem = null)
        {
            _uiSystem = uiSystem;
        }

        /// <summary>
        /// The browser gets the arguments of the request's user data folder and its own, and the driver's
        /// browser and flag values of the request's ones.
        /// </summary>
        public Task<IUiNodeX> OpenBrowserAsync(IOpenBrowserRequest request, CancellationToken token = default) => Task.Run(() =>
        {
            var system = _uiSystem ?? throw new NotSupportedException("Starting a browser needs the automation driver's system object.");
            var arguments = (request.FolderMode.GetCmdLineArguments(request.BrowserType, request.FolderPath) + " " + (request as OpenBrowserRequest)?.Arguments).Trim();
            var node = system.StartBrowser(null, request.Url, arguments, (UiBrowserName)(int)request.BrowserType, OpenBrowserTimeoutMs, (UiBrowserFlags)(int)request.BrowserFlags);
            return node == null ? null : (IUiNodeX)new UiNodeX(node);
        }, token);

        /// <summary>
        /// The new tab shows in the browser's window, whose node is handed back.
        /// </summary>
        public IUiNodeX OpenTab(IUiNodeX browser, string url)
        {
            var node = browser.AsDriver();
            return node.GetBrowser().OpenTab(url) == null ? null : new UiNodeX(node.TopParent());
        }

        public Task CloseTabAsync(IUiNodeX tab, CancellationToken token) => Task.Run(() => tab.AsDriver().GetBrowser().Close(), token);

        public bool IsBrowserLive(IUiNodeX browser) => browser.AsDriver()?.GetBrowser()?.IsBrowserRunning() == true;

        public bool IsBrowserBlockedByDialog(IUiNodeX browser) => browser.AsDriver().IsBrowserBlockedByADialog()?.IsBlocked == true;

        /// <summary>
        /// The modal window of the browser's application; null when none is open.
        /// </summary>
        public IUiNodeX GetBrowserActiveDialog(IUiNodeX browser)
        {
            browser.AsDriver().GetApplicationWindows(null, out _, out var modalWindow);
            return modalWindow == null ? null : new UiNodeX(modalWindow);
        }

        public bool IsDebuggerSupported(IUiNodeX browser) => browser.AsDriver().GetBrowser().SupportsDebugger();

        public bool AttachDebugger(IUiNodeX browser) => browser.AsDriver().GetBrowser().AttachDebugger() != null;

        public bool DetachDebugger(IUiNodeX browser) => browser.AsDriver().GetBrowser().DetachDebugger() != null;

        public bool StartWebRequestMonitoring(IUiNodeX browser) => browser.AsDriver().GetBrowser().StartWebRequestMonitoring();

        public bool HasAnyWebRequestsInFlight(IUiNodeX browser) => browser.AsDriver().GetBrowser().HasAnyWebRequestsInFlight();

        public void StopWebRequestMonitoring(IUiNodeX browser) => browser.AsDriver().GetBrowser().StopWebRequestMonitoring();
    }
}
