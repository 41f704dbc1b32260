using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.WindowsApi;

namespace UiPath.Shared.Recorder.Services.Contracts
{
    /// <summary>
    /// The screens and their DPI, and conversions between system-aware and per-monitor
    /// coordinates.
    /// </summary>
    internal interface IUiDpiService
    {
        IEnumerable<IScreenInfo> GetScreenInfos();

        /// <summary>
        /// The screen that holds most of the window; screens defaults to all of them.
        /// </summary>
        IScreenInfo ScreenFromWindow(IntPtr hWnd, IEnumerable<IScreenInfo> screens = null);

        Rectangle PerMonitorToSystem(Rectangle area, IScreenInfo screen);

        /// <summary>
        /// Switches the calling thread's DPI awareness until the result is disposed.
        /// </summary>
        DpiAwarenessScope ChangeDpiAwareness(DpiAwareness awareness);
    }
}
