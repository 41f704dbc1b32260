using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Win32
{
    internal static class Windows
    {
        private const int GCL_HICONSM = -34;
        private const int GCL_HICON = -14;
        private const int ICON_SMALL = 0;
        private const int ICON_BIG = 1;
        private const int ICON_SMALL2 = 2;

        /// <summary>
        /// Gets the window rectangle with or without borders.
        /// </summary>
        /// <param name="hWnd">A handle to the window</param>
        /// <param name="excludeBorders">True if the borders should not be included, false otherwise</param>
        /// <returns>The window rectangle with or without borders</returns>
        public static Rectangle GetWindowArea(IntPtr hWnd, bool excludeBorders)
        {
            RECT windowRect;

            // With borders excluded, DWM extended frame bounds are tried first. A non-zero HRESULT
            // falls back to GetWindowRect, which includes borders.
            if (
                !excludeBorders || NativeMethods.DwmGetWindowAttribute(hWnd, (int)DWMWINDOWATTRIBUTE.DWMWA_EXTENDED_FRAME_BOUNDS, out windowRect, Marshal.SizeOf(typeof(RECT))) !=
                0)
            {
                NativeMethods.GetWindowRect(hWnd, out windowRect);
            }

            return windowRect.ToRectangle();
        }

        /// <summary>
        /// Changes the position and dimensions of a window (the borders are included as well).
        /// </summary>
        /// <param name="hWnd">A handle to the window</param>
        /// <param name="area">The desired area (the borders must be included as well)</param>
        public static void SetWindowArea(IntPtr hWnd, Rectangle area)
        {
            // The area is passed as-is, so a rectangle from GetWindowArea with excludeBorders true
            // will shrink the window by its borders.
            NativeMethods.MoveWindow(hWnd, area.X, area.Y, area.Width, area.Height, true);
        }

        /// <summary>
        /// True if the window is enabled
        /// </summary>
        /// <param name="hWnd">A handle to the window</param>
        /// <returns>True or False</returns>
        public static bool IsEnabled(IntPtr hWnd)
        {
            return NativeMethods.IsWindowEnabled(hWnd);
        }

        /// <summary>
        /// True if the window is visible
        /// </summary>
        /// <param name="hWnd">A handle to the window</param>
        /// <returns>True or False</returns>
        public static bool IsVisible(IntPtr hWnd)
        {
            return NativeMethods.IsWindowVisible(hWnd);
        }

        public static bool IsMDIChild(IntPtr hWnd)
        {
            var exStyle = NativeMethods.GetWindowLong(hWnd, (int)GetWindowLongFlags.GWL_EXSTYLE);
            // All bits of the MDI child flag must be set.
            return (exStyle & (int)ExtendedWindowStyles2.WS_EX_MDICHILD) == (int)ExtendedWindowStyles2.WS_EX_MDICHILD;
        }

        /// <summary>
        /// True if the window is minimized
        /// </summary>
        /// <param name="hWnd">A handle to the window</param>
        /// <returns>True or False</returns>
        public static bool IsMinimized(IntPtr hWnd)
        {
            return NativeMethods.IsIconic(hWnd);
        }

        public static bool TryGetIcon(IntPtr hWnd, out byte[] iconBytes)
        {
            iconBytes = null;

            try
            {
                // Icons are tried in order: big, small and small2 from the window, then the class
                // icon and small class icon. The first non-zero handle wins.
                var iconHandle = NativeMethods.SendMessage(hWnd, NativeConstants.WM_GETICON, ICON_BIG, 0);

                if (iconHandle == IntPtr.Zero)
                {
                    iconHandle = NativeMethods.SendMessage(hWnd, NativeConstants.WM_GETICON, ICON_SMALL, 0);
                }

                if (iconHandle == IntPtr.Zero)
                {
                    iconHandle = NativeMethods.SendMessage(hWnd, NativeConstants.WM_GETICON, ICON_SMALL2, 0);
                }

                if (iconHandle == IntPtr.Zero)
                {
                    iconHandle = GetClassLongPtr(hWnd, GCL_HICON);
                }

                if (iconHandle == IntPtr.Zero)
                {
                    iconHandle = GetClassLongPtr(hWnd, GCL_HICONSM);
                }

                if (iconHandle == IntPtr.Zero)
                {
                    return false;
                }

                // The handle belongs to the window or class. The Icon wrapper is disposed here,
                // and the bytes are PNG-encoded.
                using (var icon = Icon.FromHandle(iconHandle))
                {
                    using (var ms = new MemoryStream())
                    {
                        using (var bitmap = icon.ToBitmap())
                        {
                            bitmap.Save(ms, ImageFormat.Png);
                        }

                        iconBytes = ms.ToArray();
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Any failure is traced and returns false, with iconBytes left null.
                e.Trace();
                return false;
            }
        }

        private static IntPtr GetClassLongPtr(IntPtr hWnd, int nIndex)
        {
            var ptrSize = Marshal.SizeOf(typeof(IntPtr));

            // On 64-bit processes IntPtr is 8 bytes and needs the Ptr variant. The 32-bit entry
            // point returns a 32-bit value.
            if (ptrSize > 4)
            {
                return NativeMethods.GetClassLongPtr64(hWnd, nIndex);
            }
            
            var luint = NativeMethods.GetClassLongPtr32(hWnd, nIndex);
            return new IntPtr(luint);
        }

        /// <summary>
        /// Shared 256-entry buffer, one byte per virtual key. The lock serialises use across
        /// threads.
        /// </summary>
        private static readonly byte[] s_keyboardState = new byte[256];

        public static bool IsAnyKeyPressed()
        {
            lock (s_keyboardState)
            {
                if (!NativeMethods.GetKeyboardState(s_keyboardState))
                {
                    // If the state can't be read, no key is reported as pressed.
                    return false;
                }

                // The first 8 entries are skipped, which covers the mouse button codes. The high
                // bit 0x80 marks a key as down.
                return s_keyboardState.Skip(8).Any(state => (state & 0x80) != 0);
            }
        }

        /// <summary>
        /// Convert a virtual key code to the character(s) it produces.
        /// </summary>
        public static string GetCharsFromKey(Key key)
        {
            return GetCharsFromKeys((uint)KeyInterop.VirtualKeyFromKey(key));
        }

        /// <summary>
        /// Convert a virtual key code to the character(s) it produces.
        /// </summary>
        public static string GetCharsFromKeys(uint keys)
        {
            // An all-zero keyboard state means no modifiers, so the unshifted character is
            // produced. Dead keys or unmapped keys may give an empty or multi-char result.
            var buf = new StringBuilder(256);
            var keyboardState = new byte[256];
            // Thread 0 means the calling thread's layout.
            var keyboardLayout = NativeMethods.GetKeyboardLayout(0);
            var scanCode = NativeMethods.MapVirtualKeyEx(keys, 0, keyboardLayout);
            NativeMethods.ToUnicodeEx(keys, scanCode, keyboardState, buf, 256, 0, keyboardLayout);
            return buf.ToString();
        }

        /// <summary>
        /// Retrieves the windows for an application process, including child windows.
        /// </summary>
        /// <returns>The handles</returns>
        public static Task<IReadOnlyCollection<IWindowInfo>> GetApplicationWindowsByProcessId(int processId, bool ensureZOrdering)
        {
            return GetApplicationWindowsByProcess(new ApplicationProcessInfo(processId), ensureZOrdering);
        }

        /// <summary>
        /// Retrieves the windows for an application process, including child windows.
        /// </summary>
        /// <param name="processInfo">The application process information</param>
        /// <returns>The handles</returns>
        public static Task<IReadOnlyCollection<IWindowInfo>> GetApplicationWindowsByProcess(IApplicationProcessInfo processInfo, bool ensureZOrdering)
        {
            var finder = new WindowFinder(processInfo);

            // Z-ordered retrieval is used only when requested.
            if (!ensureZOrdering)
            {
                return finder.GetWindowsAsync();
            }

            return finder.GetWindowsByZOrderAsync();
        }
    }
}
