/*
 * Positions a window, given by its handle, relative to a UI node on screen in one of three modes.
 * AttachNodeAsync runs on a background task: it picks the node (the top parent for Overlay), then
 * works out visible bounds clipped to the node's window, its screen and, in Element mode, the
 * element itself. Under per-monitor DPI awareness it then resizes the window to the bounds
 * (Overlay), puts it above the element (Element), or centers it near the top of the target
 * (Window). Before placing, the window size is rescaled between the DPI factors of its own screen
 * and the target screen. AttachToActiveScreen separately moves a window onto the foreground
 * window's screen.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Services
{
    internal class WindowAttachService : IWindowAttachService
    {
        private readonly IDriverService _driverService;
        private readonly IWin32Service _win32Service;
        private readonly IUiDpiService _uiDpiService;

        public WindowAttachService(IDriverService driverService, IWin32Service win32Service, IUiDpiService uiDpiService)
        {
            _driverService = driverService;
            _win32Service = win32Service;
            _uiDpiService = uiDpiService;
        }

        public Task<bool> AttachNodeAsync(IntPtr wHandle, IUiNodeX attachTarget, Rectangle? areaOnScreen, AttachNodeMode mode = AttachNodeMode.Window)
        {
            return Task.Run(() =>
            {
                if (attachTarget is null || wHandle == IntPtr.Zero)
                    return false;
                var node = GetNode(attachTarget, mode);

                var bounds = GetVisibleBounds(node, areaOnScreen, mode, out var screen);
                // Only Element mode stops early on empty bounds and still reports success without
                // moving the window; the other modes go on with whatever bounds came back.
                if(bounds.IsEmpty && mode == AttachNodeMode.Element)
                {
                    return true;
                }
                // Placement runs while the per-monitor aware context is held, so that window
                // coordinates share a space with the PerMonitorAware screen values used to compute
                // the bounds.
                using (_uiDpiService.ChangeDpiAwareness(DpiAwareness.PerMonitorAware))
                {
                    switch (mode)
                    {
                        case AttachNodeMode.Overlay:
                            RunOverlayAttachToTarget(wHandle, bounds);
                            break;
                        case AttachNodeMode.Element:
                            RunElementAttachToTarget(wHandle, bounds, screen);
                            break;
                        case AttachNodeMode.Window:
                        default:
                            RunWindowAttachToTarget(wHandle, bounds);
                            break;
                    }
                }

                return true;
            });
        }

        public Rectangle GetVisibleBounds(IUiNodeX node, AttachNodeMode mode)
        {
            return GetVisibleBounds(node, null, mode, out var _);
        }

        public void AttachToActiveScreen(IntPtr hwnd)
        {
            var foreground = _win32Service.GetForegroundWindow();
            using (var dpiContext = _uiDpiService.ChangeDpiAwareness(DpiAwareness.PerMonitorAware))
            {
                if (!dpiContext.IsValid)
                    return;

                var screen = _uiDpiService.ScreenFromWindow(hwnd);
                var foregroundScreen = _uiDpiService.ScreenFromWindow(foreground);
                // Screens are compared by name; a window already on the foreground screen is left
                // in place.
                if (screen.Name == foregroundScreen.Name)
                    return;

                var bounds = _win32Service.GetWindowArea(hwnd);
                var x = foregroundScreen.PerMonitorAwareWorkingArea.X;
                var y = foregroundScreen.PerMonitorAwareWorkingArea.Y + foregroundScreen.PerMonitorAwareWorkingArea.Height;

                // Width and height are scaled by the ratio of DPI factors, e.g. 400 px at factor
                // 1.0 moved to a 1.5 screen becomes 600.
                var foregroundWidth = foregroundScreen.DpiFactor * bounds.Width / screen.DpiFactor;
                var foregroundHeight = foregroundScreen.DpiFactor * bounds.Height / screen.DpiFactor;

                x += (int)((foregroundScreen.PerMonitorAwareWorkingArea.Width - foregroundWidth) / 2.0);
                // y began at the working area's bottom edge, so subtracting twice the height
                // leaves one window height of gap below; e.g. area Y 0, height 1000, scaled height
                // 150 gives y 700.
                y -= (int)(foregroundHeight * 2.0);

                _win32Service.SetWindowPosition(hwnd, new Point(x, y));
            }       
        }

        /// <summary>
        /// An explicit areaOnScreen replaces the driver position. Element mode measures the top
        /// parent first, then narrows to the element's own position. Without a position it returns
        /// Empty and a null screen.
        /// </summary>
        internal Rectangle GetVisibleBounds(IUiNodeX node, Rectangle? areaOnScreen, AttachNodeMode mode, out IScreenInfo screen)
        {
            var target = mode == AttachNodeMode.Element ? _driverService.GetTopParent(node) : node;
            var targetBounds = areaOnScreen ?? _driverService.GetPosition(target);
            if (!targetBounds.HasValue || targetBounds.Value.IsEmpty)
            {
                screen = null;
                return Rectangle.Empty;
            }

            screen = GetScreen(targetBounds.Value);
            var bounds = targetBounds.Value;
            // Only for a node's own position outside Element mode, the result is clipped to the
            // area of the window named by the node's window handle attribute.
            if (mode != AttachNodeMode.Element && !areaOnScreen.HasValue)
            {
                var windowHandleAttr = _driverService.GetAttribute<int>(target, UiNodeAttribute.WindowHandle);
                if (windowHandleAttr > 0)
                {
                    var calcBounds = _win32Service.GetWindowArea(new IntPtr(windowHandleAttr), true);
                    if (!calcBounds.IsEmpty)
                    {
                        bounds.Intersect(calcBounds);
                    }
                }
            }

            // Rectangle.Intersect leaves Empty when there is no overlap with the screen.
            bounds.Intersect(screen.PerMonitorAwareBounds.ToRectangle());
            if (node != target)
            {
                targetBounds = _driverService.GetPosition(node);
                if(targetBounds.HasValue) bounds.Intersect(targetBounds.Value);
            }

            return bounds;
        }

        private IUiNodeX GetNode(IUiNodeX attachTarget, AttachNodeMode mode)
        {
            // Overlay covers the whole top-level parent rather than the element.
            return mode is AttachNodeMode.Overlay
                ? _driverService.GetTopParent(attachTarget)
                : attachTarget;
        }

        private void RunOverlayAttachToTarget(IntPtr wHandle, Rectangle bounds)
        {
            _win32Service.SetWindowArea(wHandle, bounds);
        }

        private void RunElementAttachToTarget(IntPtr wHandle, Rectangle bounds, IScreenInfo screen)
        {
            var windowArea = GetDpiAwareWindowArea(wHandle, bounds);
            var newLeft = bounds.Left + (bounds.Width - windowArea.Width) / 2.0;
            // The window is centered horizontally, and its bottom edge sits one third down the
            // element, but never above the working area top; e.g. Top 300, Height 90, window
            // height 50 gives 280.
            var newTop = Math.Max(bounds.Top + (bounds.Height / 3.0) - windowArea.Height, screen.PerMonitorAwareWorkingArea.Top);
            _win32Service.SetWindowPosition(wHandle, new Point((int)newLeft, (int)newTop));
        }

        private void RunWindowAttachToTarget(IntPtr wHandle, Rectangle bounds)
        {
            const int preference = 30; // 30% from top

            var windowArea = GetDpiAwareWindowArea(wHandle, bounds);
            var height = Math.Max(bounds.Height, windowArea.Height);
            var width = Math.Max(bounds.Width, windowArea.Width);

            var topRatio = preference / 100.0;
            // If a window placed 30% down would run past the bottom of the bounds, it goes to the
            // top instead; e.g. Top 0, Height 1000, window 500: 300 + 500 = 800 fits, so top is
            // 300.
            if (bounds.Top + (height * topRatio) + windowArea.Height > bounds.Bottom)
            {
                topRatio = 0;
            }

            var newTop = (bounds.Top + (height * topRatio));
            // Because width is the larger of the two, a window wider than the bounds gets its left
            // edge at bounds.Left.
            var newLeft = (bounds.Left + ((width - windowArea.Width) / 2.0));

            _win32Service.SetWindowPosition(wHandle, new Point((int)newLeft, (int)newTop));
        }

        private Rectangle GetDpiAwareWindowArea(IntPtr wHandle, Rectangle bounds)
        {
            var windowArea = _win32Service.GetWindowArea(wHandle);
            var sourceScreen = _uiDpiService.ScreenFromWindow(wHandle);
            var targetScreen = GetScreen(bounds);

            // The window area is scaled by target over source DPI factor, e.g. 2.0 to 1.0 halves
            // it.
            return windowArea.Scale(targetScreen.DpiFactor / sourceScreen.DpiFactor);
        }

        private IScreenInfo GetScreen(Rectangle bounds)
        {
            return _uiDpiService.GetScreenInfos().GetScreen(bounds.ToRectangleF(), DpiAwareness.PerMonitorAware);
        }
    }
}
