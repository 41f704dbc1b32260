/*
 * Shows a window in the taskbar and, when it has a themed WindowChrome, gives the chrome an icon
 * converted from a resource key and gives the window the host executable's icon. The executable
 * icon and the converter are each created once per process and shared by all windows.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows.Themes;
using UiPath.UIAutomationNext.Activities.Design.Themes;
using UiPath.Core.Activities.Design.Converters;

namespace UiPath.UIAutomationNext.Activities.Design.Behaviors
{
    internal static class TaskBarRibbonWindowBehavior
    {
        public static void Attach(System.Windows.Window window, string? icon = null)
        {
            window.ShowInTaskbar = true;
            InitializeIcon(window, icon ?? IconKeys.IconSmallUiPathLogo);
        }

        private static void InitializeIcon(System.Windows.Window window, string icon)
        { 
            // Nothing is set unless the chrome exists and the executable icon was found; the
            // chrome icon becomes null if the converter does not return a DrawingImage.
            if (WindowChrome.GetChrome(window) is { } windowChrome && s_studioIcon.Value != null)
            {
                windowChrome.IconSource = s_resourceToImageConverter.Value.Convert(icon, null, null, System.Globalization.CultureInfo.CurrentCulture) as DrawingImage;
                window.Icon = s_studioIcon.Value;
            }
        }

        /// <summary>
        /// Lazy caches the first result, including null, so a failed icon lookup is not retried for
        /// later windows.
        /// </summary>
        private static readonly Lazy<ImageSource?> s_studioIcon = new Lazy<ImageSource?>(GetStudioIcon);
        private static readonly Lazy<ResourceToImageConverter> s_resourceToImageConverter = new Lazy<ResourceToImageConverter>(() => new ResourceToImageConverter());

        private static ImageSource? GetStudioIcon()
            => TryGetStudioIcon(out var icon) ? icon : null;

        private static bool TryGetStudioIcon(out ImageSource? icon)
        {
            icon = null;
            try
            {
                // Falls back to the main module's path only when the entry assembly or its
                // Location is null.
                var fileName = Assembly.GetEntryAssembly()?.Location 
                    ?? Process.GetCurrentProcess().MainModule?.FileName;
                if (string.IsNullOrWhiteSpace(fileName))
                    return false;
                using var associatedIcon = System.Drawing.Icon.ExtractAssociatedIcon(fileName);
                if (associatedIcon == null)
                    return false;
                var iconHandle = associatedIcon.Handle;
                if (iconHandle == IntPtr.Zero)
                    return false;
                // Uses the icon's full width and height as the source rectangle; any exception on
                // the way is traced and reported as failure.
                icon = Imaging.CreateBitmapSourceFromHIcon(
                  iconHandle,
                  new System.Windows.Int32Rect(0, 0, associatedIcon.Width, associatedIcon.Height),
                  BitmapSizeOptions.FromEmptyOptions());
                return true;
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
                return false;
            }
        }
    }
}
