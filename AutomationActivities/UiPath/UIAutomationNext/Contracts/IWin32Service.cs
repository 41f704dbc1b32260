using System;
using System.Drawing;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The Windows window functions that the activities and their designers use.
    /// </summary>
    public interface IWin32Service
    {
        IntPtr GetForegroundWindow();

        IntPtr GetParent(IntPtr hwnd);

        /// <summary>
        /// The enabled popup that the window owns and that is active, or the window itself when it has none.
        /// </summary>
        IntPtr GetActivePopupForWindow(IntPtr hwnd);

        bool GetProcessIdFromWindow(IntPtr hwnd, out int processId);

        /// <summary>
        /// The window rectangle on screen; without its invisible resize borders when asked.
        /// </summary>
        Rectangle GetWindowArea(IntPtr hwnd, bool withoutBorders = false);

        void SetWindowArea(IntPtr hwnd, Rectangle area);

        Point GetWindowPos(IntPtr hwnd);

        void SetWindowPos(IntPtr hwnd, Point position, bool keepSize);

        void SetWindowPosition(IntPtr hwnd, Point position);

        /// <summary>
        /// A transparent or layered window drawn over others, such as a screen overlay.
        /// </summary>
        bool IsOverlayWindow(IntPtr hwnd);

        /// <summary>
        /// Whether the window takes mouse and keyboard input.
        /// </summary>
        bool IsEnabled(IntPtr hwnd);

        /// <summary>
        /// A visible window of a system UWP application (such as the start menu or the notification center).
        /// </summary>
        bool IsSystemUwpVisible(IntPtr hwnd);

        void MinimizeWindow(IntPtr hwnd);

        void MaximizeWindow(IntPtr hwnd);

        void RestoreWindow(IntPtr hwnd);

        bool IsMaximized(IntPtr hwnd);

        /// <summary>Brings the window to the top of the z-order, without activating it.</summary>
        void SetTop(IntPtr hwnd);

        void SetBottom(IntPtr hwnd);

        /// <summary>Places the window above, or takes it out of, the topmost windows.</summary>
        void SetTopMost(IntPtr hwnd, bool enable = true);

        bool IsTopMostWindow(IntPtr hwnd);
    }
}
