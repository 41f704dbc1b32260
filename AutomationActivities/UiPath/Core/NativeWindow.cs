using System;
using System.Runtime.InteropServices;

namespace UiPath.Core
{
    /// <summary>
    /// The design host's main window, which the designers hide while the user picks on screen.
    /// </summary>
    public static class NativeWindow
    {
        private const int SwMinimize = 6;
        private const int SwRestore = 9;

        public static Func<IntPtr> MainWindowHandleProvider { get; set; }

        public static void HideMain() => Show(SwMinimize);

        public static void ShowMain() => Show(SwRestore);

        private static void Show(int command)
        {
            var handle = MainWindowHandleProvider?.Invoke() ?? IntPtr.Zero;
            if (handle != IntPtr.Zero)
                ShowWindow(handle, command);
        }

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    }
}
