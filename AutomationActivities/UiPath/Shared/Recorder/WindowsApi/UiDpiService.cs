using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Services.Contracts;

namespace UiPath.Shared.Recorder.WindowsApi
{
    /// <summary>
    /// The monitors with their DPI, in the physical pixels of a per-monitor aware process and in the
    /// scaled pixels that a system aware process sees.
    /// </summary>
    internal class UiDpiService : IUiDpiService
    {
        private const double DefaultDpi = 96.0;

        public IEnumerable<IScreenInfo> GetScreenInfos()
        {
            var screens = new List<IScreenInfo>();
            using (ChangeDpiAwareness(DpiAwareness.PerMonitorAware))
            {
                var systemFactor = User32.GetDpiForSystem() / DefaultDpi;
                User32.EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, (IntPtr monitor, IntPtr hdc, ref User32.RECT rect, IntPtr data) =>
                {
                    screens.Add(ReadScreen(monitor, systemFactor));
                    return true;
                }, IntPtr.Zero);
            }

            return screens;
        }

        public IScreenInfo ScreenFromWindow(IntPtr hWnd, IEnumerable<IScreenInfo> screens = null)
        {
            var info = new User32.MONITORINFOEX { cbSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(User32.MONITORINFOEX)) };
            if (!User32.GetMonitorInfo(User32.MonitorFromWindow(hWnd, User32.MONITOR_DEFAULTTONEAREST), ref info))
            {
                return null;
            }

            return (screens ?? GetScreenInfos()).FirstOrDefault(s => s.Name == info.szDevice);
        }

        /// <summary>The area, given in the screen's physical pixels, as a system aware process sees it.</summary>
        public Rectangle PerMonitorToSystem(Rectangle area, IScreenInfo screen)
        {
            var scale = SystemFactor() / (screen?.DpiFactor ?? SystemFactor());
            return Scale(area, scale);
        }

        /// <summary>Runs the calling thread with the awareness until the result is disposed.</summary>
        public DpiAwarenessScope ChangeDpiAwareness(DpiAwareness awareness)
        {
            var context = new IntPtr(awareness switch
            {
                DpiAwareness.Unaware => -1,
                DpiAwareness.SystemAware => -2,
                _ => -4,
            });
            var previous = User32.SetThreadDpiAwarenessContext(context);
            return new DpiAwarenessScope(previous);
        }

        private static double SystemFactor() => User32.GetDpiForSystem() / DefaultDpi;

        private static IScreenInfo ReadScreen(IntPtr monitor, double systemFactor)
        {
            var info = new User32.MONITORINFOEX { cbSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(User32.MONITORINFOEX)) };
            User32.GetMonitorInfo(monitor, ref info);
            var factor = User32.GetDpiForMonitor(monitor, 0, out var dpiX, out _) == 0 ? dpiX / DefaultDpi : systemFactor;
            var bounds = info.rcMonitor.ToRectangle();
            var working = info.rcWork.ToRectangle();
            var scale = systemFactor / factor;
            return new ScreenInfo
            {
                Name = info.szDevice,
                DpiFactor = factor,
                IsPrimary = (info.dwFlags & 1) != 0,
                PerMonitorAwareBounds = bounds,
                PerMonitorAwareWorkingArea = working,
                SystemAwareBounds = Scale(bounds, scale),
                SystemAwareWorkingArea = Scale(working, scale),
            };
        }

        private static Rectangle Scale(Rectangle area, double scale) =>
            new Rectangle((int)Math.Round(area.X * scale), (int)Math.Round(area.Y * scale), (int)Math.Round(area.Width * scale), (int)Math.Round(area.Height * scale));
    }
}
