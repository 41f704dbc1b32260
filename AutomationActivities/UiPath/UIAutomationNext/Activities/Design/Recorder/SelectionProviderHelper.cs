/*
 * Finds which application and which window lie under a screen point while selecting.
 * GetApplicationFromPoint matches the point against each application's region. GetCachedWindow
 * answers only from the windows already stored on the application descriptor. GetWindowAsync tries
 * that cache first. When the cache gives nothing, it asks the driver's selection provider for the
 * topmost node at the point, then swaps that node for a stored window with the same window handle
 * when one exists. IsInArea is a standalone overlap test. The class keeps no state of its own.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal static class SelectionProviderHelper
    {
        public static IDescriptorElement GetApplicationFromPoint(ISelectionContext context, Point point)
        {
            // The comment below says the box is shifted by half its size to centre it, so for
            // point (100,100) the box spans 97..103 on each axis.
            var area = point.ToRectangleF(6, 6);
            area.Offset(-3f, -3f); // to its center

            // The first application whose region contains the whole box wins, so the order of
            // context.Applications settles ties; this gives null when none matches.
            return context.Applications.FirstOrDefault(a => a.Contains(area));
        }

        public static IUiNodeX GetCachedWindow(Point point, IDescriptorElement app, IDescriptorLogger logger = null)
        {
            // A null or non-application descriptor yields null, so callers need not check the type
            // first.
            if (!(app is IApplicationDescriptorElement appDescriptor)) return null;

            var topMostNodeX = appDescriptor.ApplicationWindows?.TopMost?.NodeX;
            // When a top-most window is recorded it alone decides: a point outside it returns null
            // and no other window is tried.
            if (topMostNodeX != null)
            {
                logger?.Log("GetCachedWindow ::: try use topMost node");
                if (!topMostNodeX.AbsoluteRegion.Contains(point))
                {
                    logger?.Log("GetCachedWindow ::: topMost does not contain our point -> NULL");
                    return null;
                }

                logger?.Log("GetCachedWindow ::: use topMost -> OK");
                return topMostNodeX.UiNodeX;
            }

            // The boolean result is ignored because window is left null on failure, which the
            // null-conditional chain turns into a null return.
            TryGetAppWindowFromPoint(appDescriptor.ApplicationWindows, point, logger, out var window);
            return window?.NodeX?.UiNodeX;
        }

        public static async Task<IUiNodeX> GetWindowAsync(
            Point point,
            IDescriptorElement app,
            IProgressCallback callback,
            IDriverDescriptorProvider provider,
            CancellationToken token)
        {
            // No logger is passed here, so cache lookups made through this path are not logged.
            var node = GetCachedWindow(point, app);
            if (node != null) return node;

            if (!(app is IApplicationDescriptorElement asDescriptor)) return null;

            // The driver is asked for the first topmost node at the point, skipping any window
            // handles the callback's command parameters list as ignored.
            var response = await provider.SelectionProvider.GetNodeAtPositionAsync(new NodeAtPositionRequest
            {
                Point = point,
                Strategy = provider.Strategy,
                SelectionType = SelectionType.Firsttopmost,
                IgnoredWindowsHandles = callback?.GetCommandParameters()?.IgnoredWindowsHandles?.ToArray()
            }, token);

            // A null response or any result code other than Success ends the lookup with null.
            if (response is not { ResultCode: SelectionResultCode.Success }) return null;

            if (provider.SelectionSessionData?.SelectionService != null)
            {
                // The node's window handle is read so the node can be matched to a cached
                // design-time window; a match returns the cached node instead of the raw driver
                // node.
                var hwnd = await provider.SelectionSessionData.SelectionService.GetIntAttributeAsync(response.Node, UiNodeAttribute.WindowHandle);
                var window = asDescriptor.ApplicationWindows?.Windows?.OfType<IDesignTimeApplicationWindow>().FirstOrDefault(w => w.WindowHandle == hwnd);
                if (window != null) return window.NodeX?.UiNodeX;
            }

            return response.Node;
        }

        public static bool IsInArea(RectangleF area, Rectangle wordArea)
        {
            // Delegates to the Overlaps extension with a 0.5 threshold; how the overlap ratio is
            // measured is defined by that extension.
            return area.Overlaps(wordArea, 0.5);
        }

        /// <summary>
        /// Collects the non-minimized stored windows whose absolute region contains the point and
        /// picks one of them. window is set to null first, so callers can read it on every path.
        /// </summary>
        private static bool TryGetAppWindowFromPoint(IApplicationWindows windows, Point point, IDescriptorLogger logger, out IDesignTimeApplicationWindow window)
        {
            window = null;
            if (windows == null) return false;

            var potential = windows.Windows
                .OfType<IDesignTimeApplicationWindow>()
                .Where(w => !w.IsMinimized && w.NodeX.AbsoluteRegion.Contains(point))
                .ToArray();

            if (potential.Length == 1)
            {
                window = potential[0];
                logger?.Log($"TryGetAppWindowFromPoint ::: found 1 window for point, hwnd={window.WindowHandle}, subsystem={window.UiSubsystem}");
                return true;
            }

            logger?.Log($"TryGetAppWindowFromPoint ::: found {potential.Length} windows for point");

            // Two hits that share one handle, where at least one has a browser viewport, are a
            // browser window and its UI element window. The viewport decides: a point inside it
            // picks the browser entry, a point outside it picks the other entry.
            if (potential.Length == 2 && potential.Any(w => w.BrowserViewport.HasValue) && potential[0].WindowHandle == potential[1].WindowHandle)
            {
                var browserWindow = potential.First(w => w.BrowserViewport.HasValue);
                var uiElementWindow = potential.First(w => !w.BrowserViewport.HasValue);
                logger?.Log($"TryGetAppWindowFromPoint ::: BrowserViewport={browserWindow.BrowserViewport}, Point={point}");
                window = browserWindow.BrowserViewport.Value.Contains(point) ? browserWindow : uiElementWindow;
                logger?.Log($"TryGetAppWindowFromPoint ::: browser case, return hwnd={window.WindowHandle}, subsystem={window.UiSubsystem}");
                return true;
            }

            // Any other count falls back to list order: zero hits return false with null, and
            // three or more, or two unrelated hits, return the first.
            window = potential.FirstOrDefault();
            logger?.Log($"TryGetAppWindowFromPoint ::: return hwnd={window?.WindowHandle}, subsystem={window?.UiSubsystem}");
            return window != null;
        }
    }
}
