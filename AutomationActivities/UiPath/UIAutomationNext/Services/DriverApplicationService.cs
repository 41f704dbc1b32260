using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Opens, finds, activates and closes the applications the activities act in, through the
    /// driver's nodes and the windows' handles. Its static helpers tell the applications that the
    /// activities treat apart by the program name of their process (with or without its folder and
    /// its ".exe").
    /// </summary>
    internal partial class DriverApplicationService : IDriverApplicationService
    {
        private readonly IDriverService _driverService;
        private readonly IDriverBrowserService _driverBrowserService;
        private readonly ISelectorService _selectorService;
        private readonly IWin32Service _win32Service;
        private readonly IImageService _imageService;

        public DriverApplicationService(IDriverService driverService, IDriverBrowserService driverBrowserService,
            ISelectorService selectorService, IWin32Service win32Service, IImageService imageService)
        {
            _driverService = driverService;
            _driverBrowserService = driverBrowserService;
            _selectorService = selectorService;
            _win32Service = win32Service;
            _imageService = imageService;
        }

        /// <summary>
        /// The top-level window of the node, by its selector, title, program, page and area; null
        /// when the window has no selector.
        /// </summary>
        public Task<ITargetApp> CreateApplicationAsync(IUiNodeX node, CancellationToken token = default)
        {
            // A node without a top parent is taken as the window itself.
            var window = _driverService.GetTopParent(node) ?? node;
            var selector = _driverService.GetSelectorSafe(window);
            if (string.IsNullOrWhiteSpace(selector))
            {
                return Task.FromResult<ITargetApp>(null);
            }

            var app = new TargetAppModel
            {
                Selector = selector,
                Title = _driverService.GetAttribute<string>(window, UiNodeAttribute.Title),
                FilePath = _driverService.GetAttribute<string>(window, UiNodeAttribute.AppPath),
                Url = _driverService.GetAttribute<string>(window, UiNodeAttribute.Url),
                BrowserType = _selectorService.GetBrowserType(selector, true),
                IsExactTitleEnabled = true,
                Area = _driverService.GetPosition(window) ?? Rectangle.Empty,
            };
            app.SetDesignTimeSelectorVariantTypes();
            return Task.FromResult<ITargetApp>(app);
        }

        /// <summary>
        /// An application that the card may open is looked for once, then opened (a browser at its
        /// page, a program from its file) and waited for; one that it may not open is waited for.
        /// </summary>
        public async Task<IUiNodeX> ActivateApplicationAsync(ITargetApp targetApp, CancellationToken token)
        {
            var mayOpen = targetApp.OpenMode is NAppOpenMode.OpenIfNotOpen or NAppOpenMode.Auto or NAppOpenMode.Browser;
            // A zero timeout makes the first lookup a single try when the card may open the
            // application; otherwise the full timeout applies.
            var window = await FindWindowAsync(targetApp, mayOpen ? 0 : targetApp.Timeout, token);
            // Nothing is opened after cancellation.
            if (window == null && mayOpen && !token.IsCancellationRequested)
            {
                // A browser type takes precedence over a file path.
                if (targetApp.BrowserType != NBrowserType.None)
                {
                    window = await _driverBrowserService.OpenBrowserAsync(new Models.OpenBrowserRequest
                    {
                        BrowserType = targetApp.BrowserType,
                        Url = targetApp.Url,
                        FolderMode = targetApp.FolderMode,
                        FolderPath = targetApp.FolderPath,
                        BrowserFlags = targetApp.BrowserFlags,
                    }, token);
                }
                else if (!string.IsNullOrWhiteSpace(targetApp.FilePath))
                {
                    // Shell execution lets the path be a document as well as a program. Start may
                    // return null when an existing process handles it, and the handle is released
                    // at once.
                    Process.Start(new ProcessStartInfo(targetApp.FilePath, targetApp.Arguments ?? string.Empty)
                    {
                        WorkingDirectory = targetApp.WorkingDirectory ?? string.Empty,
                        UseShellExecute = true,
                    })?.Dispose();
                    // Only a started program is waited for here; the browser call returns its
                    // window itself.
                    window = await FindWindowAsync(targetApp, targetApp.Timeout, token);
                }
            }

            // The window can still be null, and then null is returned.
            if (window != null)
            {
                await _driverService.ToForegroundSafe(window, 0, token);
            }

            return window;
        }

        /// <summary>
        /// The windows that the driver lists for the node's application; the top-most is its modal
        /// window when it has one, else the first listed.
        /// </summary>
        public Task<IApplicationWindows> GetDesignTimeApplicationWindows(IUiNodeX node, CancellationToken token)
        {
            return Task.Run<IApplicationWindows>(() =>
            {
                var window = node?.AsDriver()?.TopParent();
                if (window == null)
                {
                    return null;
                }

                window.GetApplicationWindows(null, out var appWindows, out var modalWindow);
                // A null list gives no windows; entries that are not UiNode are left out.
                var windows = (appWindows ?? new object[0]).OfType<UiNode>().Select(w => new { Node = w, Window = ToApplicationWindow(w) }).ToArray();
                return new ApplicationWindows
                {
                    Windows = windows.Select(w => w.Window).ToArray(),
                    TopMost = (modalWindow == null ? null : windows.FirstOrDefault(w => w.Node.IsEqual(modalWindow))?.Window) ?? windows.FirstOrDefault()?.Window,
                };
            }, token);
        }

        /// <summary>
        /// Restore also gives the window the area asked for, when one is; the result holds the
        /// window's area afterwards.
        /// </summary>
        public ResizeWindowResult ResizeWindow(IUiNodeX window, NWindowResize resize, Rectangle targetArea)
        {
            var handle = GetWindowHandle(window);
            switch (resize)
            {
                case NWindowResize.Maximize:
                    _win32Service.MaximizeWindow(handle);
                    break;
                case NWindowResize.Minimize:
                    _win32Service.MinimizeWindow(handle);
                    break;
                case NWindowResize.Restore:
                    _win32Service.RestoreWindow(handle);
                    // An empty area only restores the window.
                    if (!targetArea.IsEmpty)
                    {
                        _win32Service.SetWindowArea(handle, targetArea);
                    }

                    break;
            }

            // Other resize values change nothing, but the area is still reported; it is null
            // without a position.
            return new ResizeWindowResult { Screen = _driverService.GetPosition(window) };
        }

        public Task MinimizeApplication(IApplicationCardRuntimeData application, CancellationToken token)
        {
            // The token only stops the minimize before it starts.
            return Task.Run(() => _win32Service.MinimizeWindow(GetWindowHandle(application.MainWindow.NodeX)), token);
        }

        /// <summary>
        /// A browser card closes its tab; another closes its process's main window.
        /// </summary>
        public void CloseApplication(IApplicationCardRuntimeData application)
        {
            var window = application.MainWindow;
            if (_driverService.IsBrowser(window.NodeX))
            {
                // Blocks until the tab is closed.
                _driverBrowserService.CloseTabAsync(window.NodeX, CancellationToken.None).GetAwaiter().GetResult();
                return;
            }

            // GetProcessById throws when the process has already exited.
            using var process = Process.GetProcessById(window.ProcessId);
            // This only asks the main window to close; the process is never killed here.
            process.CloseMainWindow();
        }

        public Task<string> GetWindowImageAsync(IUiNodeX window)
        {
            return Task.Run(() =>
            {
                // Without a position, no image is taken and null is returned.
                if (!(_driverService.GetPosition(window) is { } area))
                {
                    return null;
                }

                // The bitmap is disposed once encoded.
                using var bitmap = _imageService.GetScreenshot(area);
                return bitmap.ToBase64();
            });
        }

        private Task<IUiNodeX> FindWindowAsync(ITargetApp targetApp, int timeout, CancellationToken token)
        {
            return _driverService.FindNodeAsync(new FindBySelectorRequest { Selector = targetApp.Selector, Timeout = timeout }, token);
        }

        private ApplicationWindow ToApplicationWindow(UiNode window)
        {
            var nodeX = new UiNodeX(window);
            return new ApplicationWindow
            {
                NodeX = new UiNodeXWithPosition(nodeX) { AbsoluteRegion = _driverService.GetPosition(nodeX) ?? Rectangle.Empty },
                IsMinimized = _driverService.IsMinimized(nodeX),
            };
        }

        /// <summary>
        /// The handle attribute is read as an int and widened to a pointer.
        /// </summary>
        private IntPtr GetWindowHandle(IUiNodeX window) => new IntPtr(_driverService.GetAttribute<int>(window, UiNodeAttribute.WindowHandle));

        public static bool IsAdobeExe(string processName) => IsExe(processName, "acrord32.exe", "acrobat.exe");

        public static bool IsExcelExe(string processName) => IsExe(processName, "excel.exe");

        public static bool IsWordExe(string processName) => IsExe(processName, "winword.exe");

        public static bool IsPowerPointExe(string processName) => IsExe(processName, "powerpnt.exe");

        public static bool IsWindowsExplorerExe(string processName) => IsExe(processName, "explorer.exe");

        /// <summary>
        /// For example, C:\Office\EXCEL gives EXCEL.exe; the case is kept and comparisons ignore
        /// it.
        /// </summary>
        internal static string GetExeName(string processName)
        {
            if (string.IsNullOrWhiteSpace(processName))
            {
                return null;
            }

            var name = Path.GetFileName(processName.Trim());
            return name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? name : name + ".exe";
        }

        /// <summary>
        /// A null or blank name never matches, since no listed name is null.
        /// </summary>
        private static bool IsExe(string processName, params string[] exeNames) =>
            exeNames.Contains(GetExeName(processName), StringComparer.OrdinalIgnoreCase);
    }
}
