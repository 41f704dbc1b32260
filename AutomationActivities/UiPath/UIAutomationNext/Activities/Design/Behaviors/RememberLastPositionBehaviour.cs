/*
 * Restores a window to the position stored for its type, and saves the position again when the
 * mouse leaves the window and when it closes. The constructor gets the native handle, wires the
 * ContentRendered, Loaded, Closing and optional MouseLeave events, then loads the stored position.
 * It applies that position only if a square of minWindowSize fits inside the per-monitor bounds of
 * some screen. On Loaded, the window is moved to the position the window position service computes
 * from the working area of its screen. Every native read and write runs under per-monitor DPI
 * awareness, so the coordinates match the screen bounds they are compared against.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Services.Contracts;
using WindowsApi = UiPath.Shared.Recorder.WindowsApi;
using Point = System.Drawing.Point;

namespace UiPath.UIAutomationNext.Activities.Design.Behaviors
{
    internal class RememberLastPositionBehaviour
    {
        private readonly IWindowPositionHandler _windowPositionHandler;
        private readonly IWindowPositionService _windowPositionService;
        private readonly IUiDpiService _uiDpiService;
        private readonly IWin32Service _win32Service;

        private readonly IntPtr _windowHandle;
        private readonly Window _window;
        /// <summary>
        /// True only when a stored position passed validation and was applied; it enables the skip
        /// for an unchanged position when saving.
        /// </summary>
        private readonly bool _loadedValidPosition;

        /// <summary>
        /// Baseline position, captured after the first render and after each save, that the current
        /// position is compared against when saving.
        /// </summary>
        private Point _initialPosition;

        /// <summary>
        /// The user settings service is cast with "as". If it does not implement
        /// IWindowPositionHandler, null reaches the main constructor, which throws
        /// ArgumentNullException.
        /// </summary>
        public RememberLastPositionBehaviour(Window window, IServiceResolver resolver)
            : this(
            window,
            resolver.Get<IUserSettingsService>() as IWindowPositionHandler,
            resolver.Get<IWindowPositionService>(),
            resolver.Get<IUiDpiService>(),
            resolver.Get<IWin32Service>()
            )
        {
        }

        public RememberLastPositionBehaviour(
            Window window,
            IWindowPositionHandler windowPositionHandler,
            IWindowPositionService windowPositionService,
            IUiDpiService uiDpiService,
            IWin32Service win32Service,
            int minWindowSize = 50,
            bool saveAtLocationChanged = true)
        {
            _window = window ?? throw new System.ArgumentNullException(nameof(window));
            // EnsureHandle creates the native window before it is shown, so a stored position can
            // be applied through Win32 before it first appears.
            _windowHandle = _window.EnsureHandle();
            _windowPositionHandler = windowPositionHandler ?? throw new System.ArgumentNullException(nameof(windowPositionHandler));
            _windowPositionService = windowPositionService ?? throw new System.ArgumentNullException(nameof(windowPositionService));
            _uiDpiService = uiDpiService ?? throw new System.ArgumentNullException(nameof(uiDpiService));
            _win32Service = win32Service ?? throw new System.ArgumentNullException(nameof(win32Service));

            // Capturing the position after the first render records where the window actually
            // appeared, after any adjustment made on Loaded.
            _window.ContentRendered += (_, _) =>
            {
                _initialPosition = GetWindowPosition();
            };

            _window.Loaded += WindowOnLoaded;
            _window.Closing += WindowClosing;

            // The key is the window's full type name, so all windows of the same type share one
            // stored position.
            var storedPosition = _windowPositionHandler.LoadLastWindowPosition(GetUserSettingKey());
            // For example, with minWindowSize 50 and a stored position of (100, 200), the
            // rectangle from 100 to 150 by 200 to 250 must lie inside one screen. If no screen
            // contains it, the window keeps its normal startup placement.
            if (storedPosition.HasValue && IsValidPosition(storedPosition.Value, minWindowSize))
            {
                _loadedValidPosition = true;
                SetWindowPosition(storedPosition.Value);
            }

            if (saveAtLocationChanged)
            {
                _window.MouseLeave += (_, _) =>
                {
                    SaveWindowPosition();
                };
            }
        }

        private void SaveWindowPosition()
        {
            var position = GetWindowPosition();
            // Saving is skipped for maximized or minimized windows. It is also skipped when a
            // valid position was loaded and the window has not moved since the baseline.
            if (_window.WindowState != WindowState.Normal || (_loadedValidPosition && _initialPosition == position))
            {
                return; // Maximized/Minimized window, do nothing
            }

            // Moving the baseline lets later calls skip an unchanged position, but only when a
            // valid position was loaded at construction; otherwise every call saves.
            _initialPosition = position;
            _windowPositionHandler.SaveLastWindowPosition(GetUserSettingKey(), position);
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            SaveWindowPosition();
        }

        private bool IsValidPosition(Point position, int minWindowSize)
        {
            var area = new RectangleF(position, new SizeF(minWindowSize, minWindowSize));
            return _uiDpiService.GetScreenInfos().Any(s => s.PerMonitorAwareBounds.Contains(area));
        }

        private string GetUserSettingKey() => _window.GetType().FullName;
        private Point GetWindowPosition()
        {
            using (_uiDpiService.ChangeDpiAwareness(WindowsApi.DpiAwareness.PerMonitorAware))
            {
                return _win32Service.GetWindowPos(_windowHandle);
            }
        }

        private void SetWindowPosition(Point position)
        {
            // Manual startup location keeps a startup setting made elsewhere, such as centring,
            // from moving the window away from the position applied here.
            _window.WindowStartupLocation = WindowStartupLocation.Manual;

            using (_uiDpiService.ChangeDpiAwareness(WindowsApi.DpiAwareness.PerMonitorAware))
            {
                _win32Service.SetWindowPos(_windowHandle, position, true);
            }
        }

        private void WindowOnLoaded(object sender, RoutedEventArgs e)
        {
            // If no screen is found for the handle, the window is left where it is.
            var screenInfo = _uiDpiService.ScreenFromWindow(_windowHandle);
            if (screenInfo == null)
            {
                return;
            }

            using (_uiDpiService.ChangeDpiAwareness(WindowsApi.DpiAwareness.PerMonitorAware))
            {
                var windowArea = _win32Service.GetWindowArea(_windowHandle);
                // The location and area are read in the same DPI scope as the working area, and
                // the position the service returns is applied at once.
                var updatedPosition = _windowPositionService.GetWindowPositionInScreenBounds(screenInfo.PerMonitorAwareWorkingArea, windowArea.Location, windowArea);
                _win32Service.SetWindowPos(_windowHandle, updatedPosition, true);
            }
        }

        /// <summary>
        /// Call before ShowDialog().
        /// </summary>
        public static RememberLastPositionBehaviour Attach(Window window)
            => new RememberLastPositionBehaviour(window, ServiceResolver.Instance);
    }
}
