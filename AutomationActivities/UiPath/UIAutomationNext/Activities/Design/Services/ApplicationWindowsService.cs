/*
 * Finds the windows of the current process and its children and temporarily clears the topmost
 * flag on those that have it. DisableTopMostAsync snapshots the topmost handles, clears the flag
 * on each through the dispatcher, and returns a DisposableContainer holding that snapshot.
 * ContainerDisposed, subscribed to the container's Disposed event, sets the flag back on the same
 * handles in reverse order. Callers keep the returned object for as long as the windows should
 * stay non-topmost and dispose it to restore them. Process info is built on first use and cached
 * for the service's lifetime.
 */
using System;
using System.Linq;
using System.Windows.Interop;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Win32;
using IWin32Service = UiPath.UIAutomationNext.Contracts.IWin32Service;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal class ApplicationWindowsService : IApplicationWindowsService
    {
        private readonly IWin32Service _win32Service;
        private readonly IDispatcherService _dispatcherService;
        private readonly ITaggedLogger _logger;

        /// <summary>
        /// Filled by GetCurrentProcessInfo and null until the first window lookup.
        /// </summary>
        private IApplicationProcessInfo _currentProcessInfo;


        public ApplicationWindowsService(
            IWin32Service win32Service,
            IDispatcherService dispatcherService,
            ITaggedLoggerFactory factory)
        {
            _win32Service = win32Service;
            _dispatcherService = dispatcherService;

            factory.TryCreate(nameof(ApplicationWindowsService), out _logger);
        }

        public IntPtr[] GetWindowHandles()
        {
            var finder = new WindowFinder(GetCurrentProcessInfo());
            return finder.GetWindowsByZOrder().Select(w => w.Handle).ToArray();
        }

        public async Task<IDisposable> DisableTopMostAsync()
        {
            // Info?.Write skips the whole call, including building the interpolated string,
            // whenever Info is null.
            _logger.Info?.Write($"DisableTopMostAsync.START");

            // ToArray fixes the list at this moment, so the later restore acts on exactly the
            // handles disabled here, even if windows open or close in between. With no topmost
            // windows the array is empty, and both disabling and restoring do nothing.
            var handles = GetWindowHandles().Where(h => _win32Service.IsTopMostWindow(h)).ToArray();
            _logger.Info?.Write($"DisableTopMostAsync -> current [{handles.Length}] TopMost window handles: {string.Join(",", handles.Select(h => h.ToString("X")))}");
            var container = new DisposableContainer<IntPtr[]>(handles);
            // This subscription is the only link from the container back to this service; it is
            // what turns Dispose into the restore.
            container.Disposed += ContainerDisposed;

            await _dispatcherService.InvokeAsync(() =>
            {
                container.Value.ForEach(h =>
                {
                    // HwndSource.FromHwnd returns null for a handle that is not a WPF window of
                    // this process, which is logged as NULL.
                    _logger.Info?.Write($"DisableTopMostAsync -> disable hwnd: {h.ToString("X")}, type: {HwndSource.FromHwnd(h)?.RootVisual?.GetType()?.ToString() ?? "NULL"}");
                    _win32Service.SetTopMost(h, false);
                });
            });

            _logger.Info?.Write($"DisableTopMostAsync -> disabled [{handles.Length}] TopMost for: {string.Join(",", handles.Select(h => h.ToString("X")))}");

            // Waits 10 ms after the dispatcher work has finished before handing the container
            // back.
            await Task.Delay(10);
            
            _logger.Info?.Write($"DisableTopMostAsync.END");

            return container;
        }


        private IApplicationProcessInfo GetCurrentProcessInfo()
        {
            // The info is built on the first call, children included, and the same object is
            // reused for every later lookup.
            return _currentProcessInfo ?? (_currentProcessInfo = ApplicationProcessInfo.FromCurrentProcess(true));
        }

        private void ContainerDisposed(object sender, EventArgs e)
        {
            _logger.Info?.Write("ContainerDisposed.START");

            var container = (DisposableContainer<IntPtr[]>)sender;
            // Unsubscribing first means a second Disposed raise on the same container finds no
            // handler and cannot restore twice.
            container.Disposed -= ContainerDisposed;

            // An event handler returns void and cannot await, so the restore goes through Invoke
            // instead of InvokeAsync.
            _dispatcherService.Invoke(() =>
            {
                // Restores from the end of the snapshot back to the start, the reverse of the
                // order used when disabling.
                Enumerable.Reverse(container.Value).ForEach(h =>
                {
                    _logger.Info?.Write($"DisableTopMostAsync -> restore {h.ToString("X")}, type: {HwndSource.FromHwnd(h)?.RootVisual?.GetType()?.ToString() ?? "NULL"}");
                    _win32Service.SetTopMost(h, true);
                    // Reads the flag back only to log whether the restore took effect; the result
                    // is not otherwise acted on.
                    var result = _win32Service.IsTopMostWindow(h);
                    _logger.Info?.Write($"DisableTopMostAsync -> IsTopMost {h.ToString("X")} -> {result}");
                });
            });

            _logger.Info?.Write($"DisableTopMostAsync -> restored [{container.Value.Length}] TopMost for: {string.Join(",", container.Value.Select(h => h.ToString("X")))}");
            _logger.Info?.Write($"ContainerDisposed.END");
        }
    }
}
