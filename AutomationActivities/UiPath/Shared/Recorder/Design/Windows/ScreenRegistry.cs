using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;

namespace UiPath.Shared.Recorder.Design.Windows
{
    // Contains the current screens. 
    internal class ScreenRegistry: IScreenRegistry
    {
        /// <summary>
        /// Cached on the first GetScreens call and never refreshed, so screen or DPI changes after
        /// that are not picked up by this instance.
        /// </summary>
        private SelectionScreenInfo[] _screens;
        private readonly IUiDpiService _uiDpiService;
        
        /// <summary>
        /// Registry of screens
        /// </summary>
        public ScreenRegistry(IUiDpiService uiDpiService)
        {
            // No null check here; every method of this registry calls through this service.
            _uiDpiService = uiDpiService;
        }

        /// <summary>
        /// Current Screen Info, lazy initialized at first call.
        /// </summary>
        public SelectionScreenInfo[] GetScreens() => _screens ??= _uiDpiService.GetScreenInfos()
            .Select(s => new SelectionScreenInfo(s))
            .ToArray();

        /// <summary>
        /// Find a screen inside a specific area, based on the current display settings in per-monitor-aware mode.
        /// Area is given in virtual screen coordinates.
        /// </summary>
        public SelectionScreenInfo GetPerMonitorAwareScreen(RectangleF area) => GetScreens().GetScreen(area, DpiAwareness.PerMonitorAware);

        /// <summary>
        /// Find a screen inside a specific area, based on the current display settings in system-aware mode.
        /// Area is given in virtual screen coordinates.
        /// </summary>
        public SelectionScreenInfo GetSystemAwareScreen(RectangleF area) => GetScreens().GetScreen(area, DpiAwareness.SystemAware);

        /// <summary>
        /// Passes the optional screen list through unchanged, so null leaves the choice of screens
        /// to the DPI service.
        /// </summary>
        public IScreenInfo ScreenFromWindow(nint hWnd, IEnumerable<IScreenInfo> screens = null) => _uiDpiService.ScreenFromWindow(hWnd, screens);
    }
}
