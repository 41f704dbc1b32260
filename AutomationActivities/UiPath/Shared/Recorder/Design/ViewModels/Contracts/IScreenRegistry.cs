/*
 * Looks up screens: the full list, the screen for an area in two awareness modes, or the screen
 * for a window handle.
 */
using System.Collections.Generic;
using System.Drawing;

using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal interface IScreenRegistry
    {
        SelectionScreenInfo[] GetScreens();
        SelectionScreenInfo? GetPerMonitorAwareScreen(RectangleF area);
        SelectionScreenInfo? GetSystemAwareScreen(RectangleF area);
        /// <summary>
        /// Returns the wider IScreenInfo type and accepts an optional screen list.
        /// </summary>
        IScreenInfo? ScreenFromWindow(nint hWnd, IEnumerable<IScreenInfo>? screens = null);
    }
}
