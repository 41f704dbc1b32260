using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Keeps the window of the card's application and lists, when asked, the windows that the
    /// driver gives for it; a main window that was closed is found again by its selector.
    /// </summary>
    internal class ApplicationWindowCache : IApplicationWindowCache
    {
        private readonly IDriverService _driverService;
        private AppInstanceInfo _application;
        private IUiNodeX _window;

        public ApplicationWindowCache(IDriverService driverService)
        {
            _driverService = driverService;
        }

        public async Task AttachToApplicationAsync(AppInstanceInfo appInstance, CancellationToken token)
        {
            _application = appInstance;
            _window = await FindWindowAsync(token);
        }

        public void SetApplication(AppInstanceInfo appInstance)
        {
            _application = appInstance;
            _window = appInstance?.MainWindow;
        }

        /// <summary>
        /// Minimized windows only when the options let them in; none when the application is gone.
        /// </summary>
        public async Task<IEnumerable<IAttachedWindow>> GetAttachableWindows(WindowSearchOptions options, CancellationToken token)
        {
            if (_window == null || !_driverService.IsValid(_window))
            {
                _window = await FindWindowAsync(token);
            }

            var driverWindow = _window?.AsDriver();
            if (driverWindow == null)
            {
                return Enumerable.Empty<IAttachedWindow>();
            }

            driverWindow.GetApplicationWindows(null, out var appWindows, out _);
            return (appWindows ?? new object[0]).OfType<UiNode>()
                .Select(w => (IUiNodeX)new UiNodeX(w))
                .Select(w => new AttachedWindow { NodeX = w, ProcessId = _driverService.GetProcessId(w) ?? 0, IsMinimized = _driverService.IsMinimized(w) })
                .Where(w => !w.IsMinimized || options.HasFlag(WindowSearchOptions.EnableMinimizedWindows))
                .ToArray();
        }

        /// <summary>
        /// The main window's top window, or the main window itself where the application's own node
        /// comes first; by the selector of the main window when that one is gone.
        /// </summary>
        private async Task<IUiNodeX> FindWindowAsync(CancellationToken token)
        {
            var window = _application?.MainWindow;
            if ((window == null || !_driverService.IsValid(window)) && !string.IsNullOrEmpty(_application?.AutoRecovery?.Selector))
            {
                window = await _driverService.FindNodeAsync(new FindBySelectorRequest { Selector = _application.AutoRecovery.Selector }, token);
            }

            return window == null || _application.PrioritizeApplicationNode ? window : _driverService.GetTopParent(window) ?? window;
        }
    }
}
