using System;
using System.Drawing;
using System.Text;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Shared.Recorder.WindowsApi
{
    /// <summary>
    /// The Windows window functions, over user32 and the desktop window manager.
    /// </summary>
    internal class Win32Service : IWin32Service
    {
        public IntPtr GetForegroundWindow() => User32.GetForegroundWindow();

        public IntPtr GetParent(IntPtr hwnd) => User32.GetParent(hwnd);

        public IntPtr GetActivePopupForWindow(IntPtr hwnd)
        {
            var popup = User32.GetLastActivePopup(User32.GetAncestor(hwnd, User32.GA_ROOTOWNER));
            return popup != IntPtr.Zero && User32.IsWindowVisible(popup) && User32.IsWindowEnabled(popup) ? popup : hwnd;
        }

        public bool GetProcessIdFromWindow(IntPtr hwnd, out int processId)
        {
            return User32.GetWindowThreadProcessId(hwnd, out processId) != 0;
        }

        /// <summary>
        /// The window's rectangle; without borders it is the visible frame that the desktop window
        /// manager draws, which leaves out the invisible resize borders.
        /// </summary>
        public Rectangle GetWindowArea(IntPtr hwnd, bool withoutBorders = false)
        {
            if (withoutBorders && User32.DwmGetWindowAttribute(hwnd, User32.DWMWA_EXTENDED_FRAME_BOUNDS, out User32.RECT frame, System.Runtime.InteropServices.Marshal.SizeOf(typeof(User32.RECT))) == 0)
            {
                return frame.ToRectangle();
            }

            return User32.GetWindowRect(hwnd, out var rect) ? rect.ToRectangle() : Rectangle.Empty;
        }

        public void SetWindowArea(IntPtr hwnd, Rectangle area)
        {
            User32.SetWindowPos(hwnd, IntPtr.Zero, area.X, area.Y, area.Width, area.Height, User32.SWP_NOZORDER | User32.SWP_NOACTIVATE);
        }

        public Point GetWindowPos(IntPtr hwnd) => GetWindowArea(hwnd).Location;

        public void SetWindowPos(IntPtr hwnd, Point position, bool keepSize)
        {
            var size = keepSize ? Size.Empty : GetWindowArea(hwnd).Size;
            User32.SetWindowPos(hwnd, IntPtr.Zero, position.X, position.Y, size.Width, size.Height, User32.SWP_NOZORDER | User32.SWP_NOACTIVATE | (keepSize ? User32.SWP_NOSIZE : 0));
        }

        public void SetWindowPosition(IntPtr hwnd, Point position) => SetWindowPos(hwnd, position, true);

        public bool IsEnabled(IntPtr hwnd) => User32.IsWindowEnabled(hwnd);

        public bool IsOverlayWindow(IntPtr hwnd)
        {
            var style = User32.GetWindowLong(hwnd, User32.GWL_EXSTYLE);
            return (style & User32.WS_EX_TRANSPARENT) != 0 || (style & User32.WS_EX_LAYERED) != 0 && (style & User32.WS_EX_TOPMOST) != 0;
        }

        /// <summary>A visible, not cloaked window of the system's immersive shell.</summary>
        public bool IsSystemUwpVisible(IntPtr hwnd)
        {
            if (!User32.IsWindowVisible(hwnd) ||
                User32.DwmGetWindowAttribute(hwnd, User32.DWMWA_CLOAKED, out int cloaked, sizeof(int)) == 0 && cloaked != 0)
            {
                return false;
            }

            var className = new StringBuilder(256);
            User32.GetClassName(hwnd, className, className.Capacity);
            return className.ToString() == "Windows.UI.Core.CoreWindow";
        }

        public void MinimizeWindow(IntPtr hwnd) => User32.ShowWindow(hwnd, User32.SW_MINIMIZE);

        public void MaximizeWindow(IntPtr hwnd) => User32.ShowWindow(hwnd, User32.SW_MAXIMIZE);

        public void RestoreWindow(IntPtr hwnd) => User32.ShowWindow(hwnd, User32.SW_RESTORE);

        public bool IsMaximized(IntPtr hwnd) => User32.IsZoomed(hwnd);

        public void SetTop(IntPtr hwnd) => SetZOrder(hwnd, User32.HWND_TOP);

        public void SetBottom(IntPtr hwnd) => SetZOrder(hwnd, User32.HWND_BOTTOM);

        public void SetTopMost(IntPtr hwnd, bool enable = true) => SetZOrder(hwnd, enable ? User32.HWND_TOPMOST : User32.HWND_NOTOPMOST);

        public bool IsTopMostWindow(IntPtr hwnd) => (User32.GetWindowLong(hwnd, User32.GWL_EXSTYLE) & User32.WS_EX_TOPMOST) != 0;

        private static void SetZOrder(IntPtr hwnd, IntPtr insertAfter)
        {
            User32.SetWindowPos(hwnd, insertAfter, 0, 0, 0, 0, User32.SWP_NOMOVE | User32.SWP_NOSIZE | User32.SWP_NOACTIVATE);
        }
    }
}
