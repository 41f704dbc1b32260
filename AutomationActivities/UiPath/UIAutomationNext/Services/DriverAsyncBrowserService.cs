using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The driver's browser operations off the caller's thread: the tabs are the pages that the
    /// desktop holds, the focused tab is the page of the focused element, and the debugger is the
    /// browser's, through the driver's browser service.
    /// </summary>
    internal class DriverAsyncBrowserService : IDriverAsyncBrowserService
    {
        private const string TabSelector = "<html />";

        private readonly IDriverService _driverService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IDriverBrowserService _driverBrowserService;

        public DriverAsyncBrowserService(IDriverService driverService, IDriverAsyncService driverAsyncService, IDriverBrowserService driverBrowserService)
        {
            _driverService = driverService;
            _driverAsyncService = driverAsyncService;
            _driverBrowserService = driverBrowserService;
        }

        public async Task<IUiNodeX[]> GetTabsAsync()
        {
            return (await _driverAsyncService.GetDescendantsAsync(new UiNodeX(DriverService.Desktop()), TabSelector, 0, CancellationToken.None)).ToArray();
        }

        /// <summary>
        /// Null when the focused element is not in a browser.
        /// </summary>
        public Task<IUiNodeX> GetFocusedTabAsync() => Task.Run(() => _driverService.GetFocusedNode() is { } focused ? _driverService.GetBrowserNode(focused) : null);

        /// <summary>
        /// The attribute of each tab, in the order of the tabs.
        /// </summary>
        public Task<T[]> GetTabsAttributeAsync<T>(IEnumerable<IUiNodeX> tabs, UiNodeAttribute attribute) =>
            Task.WhenAll(tabs.Select(tab => _driverAsyncService.GetAttributeAsync<T>(tab, attribute)));

        public Task<bool> IsDebuggerSupportedAsync(IUiNodeX browser) => Task.Run(() => _driverBrowserService.IsDebuggerSupported(browser));

        public Task<bool> AttachDebuggerAsync(IUiNodeX browser) => Task.Run(() => _driverBrowserService.AttachDebugger(browser));

        public Task<bool> DetachDebuggerAsync(IUiNodeX browser) => Task.Run(() => _driverBrowserService.DetachDebugger(browser));
    }
}
