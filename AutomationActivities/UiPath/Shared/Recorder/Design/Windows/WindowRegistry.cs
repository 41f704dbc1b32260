using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;
using UiPath.UIAutomationNext.Contracts;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>
    /// The windows that the recorder shows while selecting, by native handle, with what each one
    /// is to the selection: ignored by it, fed with simulated input, kept topmost or kept beside
    /// the application. Windows that have no handle yet are registered when they get one.
    /// </summary>
    internal class WindowRegistry : IWindowRegistry
    {
        private readonly ISelectionInputProvider _selectionProvider;
        private readonly IUiDpiService _uiDpiService;
        private readonly IWin32Service _win32Service;
        /// <summary>
        /// The behaviours of each native handle. The simulated, ignored and topmost lists are all
        /// read from here.
        /// </summary>
        private readonly Dictionary<IntPtr, WindowBehaviours> _handles = new Dictionary<IntPtr, WindowBehaviours>();
        /// <summary>
        /// The handles stored per window object, so a window can be unregistered through the same
        /// object.
        /// </summary>
        private readonly Dictionary<object, IntPtr[]> _windows = new Dictionary<object, IntPtr[]>();
        private readonly List<IWindowConfiguration> _configurations = new List<IWindowConfiguration>();
        /// <summary>
        /// Only handles that HideTopmostWindows hid, so that RestoreTopmostWindows shows nothing
        /// else.
        /// </summary>
        private readonly Dictionary<IntPtr, bool> _hiddenTopmost = new Dictionary<IntPtr, bool>();
        /// <summary>
        /// Empty until Initialize. Until then MoveWindowOffScreen takes 0 as the leftmost edge.
        /// </summary>
        private SelectionScreenInfo[] _screenInfos = new SelectionScreenInfo[0];
        private Action<IntPtr> _updateWindowPosition;
        private Action<IWindow> _centerToApplication;

        public WindowRegistry(ISelectionInputProvider selectionProvider, IUiDpiService uiDpiService, IWin32Service win32Service)
        {
            _selectionProvider = selectionProvider;
            _uiDpiService = uiDpiService;
            _win32Service = win32Service;
        }

        public event EventHandler SimulatedWindowsUpdated;

        public void Initialize(SelectionScreenInfo[] screenInfos, Action<IntPtr> updateWindowPosition, Action<IWindow> centerToApplication)
        {
            // Null screens become an empty array, so later lookups never meet null.
            _screenInfos = screenInfos ?? new SelectionScreenInfo[0];
            _updateWindowPosition = updateWindowPosition;
            _centerToApplication = centerToApplication;
        }

        public int[] GetSimulatedWindows() => Handles(WindowBehaviours.Simulated).Select(h => h.ToInt32()).ToArray();

        public int[] GetIgnoredWindows() => Handles(WindowBehaviours.Ignored).Select(h => h.ToInt32()).ToArray();

        public IEnumerable<IntPtr> GetTopmostWindows() => Handles(WindowBehaviours.Topmost);

        /// <summary>
        /// A null or unknown sender gives an empty sequence, never null.
        /// </summary>
        public IEnumerable<IntPtr> GetWindowHandles(object sender)
        {
            return sender != null && _windows.TryGetValue(sender, out var handles) ? handles : Enumerable.Empty<IntPtr>();
        }

        public void RegisterWindow(IntPtr windowHandle, WindowBehaviours behaviours)
        {
            // A zero handle is skipped and never stored.
            if (windowHandle == IntPtr.Zero)
            {
                return;
            }

            // A handle registered again gets the new behaviours in place of the old ones; they are
            // not merged.
            _handles[windowHandle] = behaviours;
            // The event fires only when the new behaviours include Simulated.
            if (behaviours.HasFlag(WindowBehaviours.Simulated))
            {
                SimulatedWindowsUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        public void RegisterWindow(IWindow window, WindowBehaviours behaviours)
        {
            RegisterWindowHandle(window, behaviours);
        }

        public void RegisterWindow(IWindowConfiguration windowConfiguration)
        {
            // A configuration is kept once. Registering it again only registers its handles again.
            if (!_configurations.Contains(windowConfiguration))
            {
                _configurations.Add(windowConfiguration);
            }

            RegisterWindowHandle(windowConfiguration.WindowViewModel.Window, windowConfiguration.Behaviours);
        }

        /// <summary>
        /// Registers the handles of a window: its own handle, or those it caches. A window without a
        /// handle yet is registered once its source is initialized.
        /// </summary>
        public IntPtr[] RegisterWindowHandle(object window, WindowBehaviours behaviours = WindowBehaviours.IgnoredSimulated)
        {
            var handles = HandlesOf(window);
            // A window with no handle yet is stored nowhere. The empty array is returned and
            // registration waits for SourceInitialized.
            if (handles.Length == 0 && window is IWindow pending)
            {
                void OnSourceInitialized(object sender, EventArgs e)
                {
                    // Detached first so the handler runs once. If the window still has no handle,
                    // the call below subscribes again.
                    pending.SourceInitialized -= OnSourceInitialized;
                    RegisterWindowHandle(pending, behaviours);
                }

                pending.SourceInitialized += OnSourceInitialized;
                return handles;
            }

            // Replaces any list stored earlier for this window object.
            _windows[window] = handles;
            foreach (var handle in handles)
            {
                RegisterWindow(handle, behaviours);
            }

            return handles;
        }

        public IntPtr[] UnRegisterWindowHandle(object window)
        {
            if (window == null || !_windows.TryGetValue(window, out var handles))
            {
                return new IntPtr[0];
            }

            _windows.Remove(window);
            // Read before the handles are removed, since removing them loses their behaviours.
            var wasSimulated = handles.Any(h => _handles.TryGetValue(h, out var b) && b.HasFlag(WindowBehaviours.Simulated));
            foreach (var handle in handles)
            {
                _handles.Remove(handle);
            }

            if (wasSimulated)
            {
                SimulatedWindowsUpdated?.Invoke(this, EventArgs.Empty);
            }

            return handles;
        }

        public void RemoveIgnored(Predicate<IntPtr> filter)
        {
            foreach (var handle in Handles(WindowBehaviours.Ignored).Where(h => filter(h)).ToList())
            {
                // Only the Ignored flag is cleared. The handle stays registered with its other
                // behaviours.
                _handles[handle] &= ~WindowBehaviours.Ignored;
            }
        }

        public void SetWindowPos(IntPtr hWnd, Point location, bool forceRedraw = true)
        {
            // Moves without resizing, reordering or activating. With forceRedraw false,
            // SWP_NOREDRAW also skips the repaint.
            User32.SetWindowPos(hWnd, IntPtr.Zero, location.X, location.Y, 0, 0,
                User32.SWP_NOSIZE | User32.SWP_NOZORDER | User32.SWP_NOACTIVATE | (forceRedraw ? 0 : User32.SWP_NOREDRAW));
        }

        public void SetWindowArea(IntPtr hWnd, Rectangle area) => _win32Service.SetWindowArea(hWnd, area);

        public void SetSystemAwareWindowArea(IntPtr hWnd, Rectangle area)
        {
            // The area is taken as system-aware coordinates only for this call.
            using (_uiDpiService.ChangeDpiAwareness(DpiAwareness.SystemAware))
            {
                SetWindowArea(hWnd, area);
            }
        }

        public void SetPerMonitorWindowArea(IntPtr hWnd, Rectangle area)
        {
            using (_uiDpiService.ChangeDpiAwareness(DpiAwareness.PerMonitorAware))
            {
                SetWindowArea(hWnd, area);
            }
        }

        public void SetPerMonitorWindowPos(IntPtr hWnd, Point location, bool forceRedraw = true)
        {
            using (_uiDpiService.ChangeDpiAwareness(DpiAwareness.PerMonitorAware))
            {
                SetWindowPos(hWnd, location, forceRedraw);
            }
        }

        /// <summary>The one visible topmost window, to own dialogs shown meanwhile; null when there are none or several.</summary>
        public Window GetSingleTopmostWindowAsOwner()
        {
            // Only WPF Window objects that have at least one topmost handle and are visible are
            // counted.
            var topmost = _windows.Where(w => w.Value.Any(h => _handles.TryGetValue(h, out var b) && b.HasFlag(WindowBehaviours.Topmost)))
                .Select(w => w.Key).OfType<Window>().Where(w => w.IsVisible).ToList();
            return topmost.Count == 1 ? topmost[0] : null;
        }

        public IEnumerable<RectangleF> GetTopmostWindowsAreas()
        {
            // Hidden topmost windows give no area.
            return GetTopmostWindows().Where(User32.IsWindowVisible).Select(h => (RectangleF)GetPerMonitorWindowArea(h)).ToList();
        }

        public Rectangle GetWindowArea(IntPtr hWnd) => _win32Service.GetWindowArea(hWnd);

        public Rectangle GetPerMonitorWindowArea(IntPtr hWnd)
        {
            using (_uiDpiService.ChangeDpiAwareness(DpiAwareness.PerMonitorAware))
            {
                return GetWindowArea(hWnd);
            }
        }

        public Point GetPerMonitorCursorPosition()
        {
            using (_uiDpiService.ChangeDpiAwareness(DpiAwareness.PerMonitorAware))
            {
                // Read per-monitor aware, in the same space as GetPerMonitorWindowArea, so
                // SimulatedAt compares like with like.
                User32.GetCursorPos(out var point);
                return new Point(point.X, point.Y);
            }
        }

        public void UpdateSnapWindowsPositions()
        {
            foreach (var handle in Handles(WindowBehaviours.SnapToApplication))
            {
                // Does nothing until Initialize supplies the callback.
                _updateWindowPosition?.Invoke(handle);
            }
        }

        /// <summary>
        /// Places a window beside the element that it belongs to, or centers it on the application;
        /// a new size is applied first.
        /// </summary>
        public void UpdateWindowPosition(IWindowConfiguration windowConfiguration, SizeF? size = null)
        {
            var window = windowConfiguration.WindowViewModel.Window;
            if (window == null)
            {
                return;
            }

            // The size is applied before placing, so the placement uses the new size.
            if (size is { } newSize)
            {
                window.Width = newSize.Width;
                window.Height = newSize.Height;
            }

            // A relative window that has no handle yet is centered on the application instead.
            if (windowConfiguration.PositionMode == WindowPositionMode.RelativeToElement && window.TryGetHandle(out var handle))
            {
                _updateWindowPosition?.Invoke(handle);
            }
            else
            {
                _centerToApplication?.Invoke(window);
            }
        }

        public void HideWindow(IWindowConfiguration windowConfiguration)
        {
            // Hidden first, then forgotten. Afterwards its handles no longer count as ignored or
            // simulated.
            windowConfiguration.WindowViewModel.Hide();
            _configurations.Remove(windowConfiguration);
            UnRegisterWindowHandle(windowConfiguration.WindowViewModel.Window);
        }

        public void HideAll() => HideAll(_ => true);

        public void HideAll(Func<IWindowConfiguration, bool> filter)
        {
            // Copied first, because HideWindow removes entries from _configurations.
            foreach (var configuration in _configurations.Where(filter).ToList())
            {
                HideWindow(configuration);
            }
        }

        /// <summary>
        /// Moves the window off the screen when its area passes the filter, and gives the place it
        /// had; null when it stays.
        /// </summary>
        public Point? HideWindowIfRequired(IntPtr handle, Func<Rectangle, bool> windowAreaFilter)
        {
            // The filter sees the area in per-monitor pixels. The returned location lets the
            // caller move the window back.
            var area = GetPerMonitorWindowArea(handle);
            if (!windowAreaFilter(area))
            {
                return null;
            }

            MoveWindowOffScreen(handle);
            return area.Location;
        }

        public bool IsTransparentWindow(IntPtr handle) => (User32.GetWindowLong(handle, User32.GWL_EXSTYLE) & User32.WS_EX_TRANSPARENT) != 0;

        /// <summary>
        /// Layered plus transparent lets the mouse pass through. Disabling clears both bits, even a
        /// layered style the window already had.
        /// </summary>
        public void AsTransparentWindow(IntPtr handle, bool enabled = true) => SetExtendedStyle(handle, User32.WS_EX_TRANSPARENT | User32.WS_EX_LAYERED, enabled);

        /// <summary>
        /// A tool window gets no taskbar button.
        /// </summary>
        public void AsToolWindow(IntPtr handle, bool enabled = true) => SetExtendedStyle(handle, User32.WS_EX_TOOLWINDOW, enabled);

        public void AsTopMost(IntPtr handle, bool isTopmostEnabled)
        {
            User32.SetWindowPos(handle, isTopmostEnabled ? User32.HWND_TOPMOST : User32.HWND_NOTOPMOST, 0, 0, 0, 0,
                User32.SWP_NOMOVE | User32.SWP_NOSIZE | User32.SWP_NOACTIVATE);
        }

        /// <summary>Puts the window just past the left edge of the leftmost screen.</summary>
        public void MoveWindowOffScreen(IntPtr handle)
        {
            // With screens whose left edges are -1920 and 0, and a window 400 wide, x = -1920 -
            // 400 - 100 = -2420. Its right edge then sits 100 px left of every screen, at the same
            // top.
            var left = _screenInfos.Select(s => s.PerMonitorAwareBounds.Left).DefaultIfEmpty(0).Min();
            var area = GetPerMonitorWindowArea(handle);
            SetPerMonitorWindowPos(handle, new Point((int)left - area.Width - 100, area.Top));
        }

        public void EnforceTopmostWindows(bool isTopmostEnabled)
        {
            foreach (var handle in GetTopmostWindows())
            {
                AsTopMost(handle, isTopmostEnabled);
            }
        }

        /// <summary>Shows again the topmost windows that HideTopmostWindows hid.</summary>
        public void RestoreTopmostWindows()
        {
            // A window hidden by other means is not shown again here.
            foreach (var handle in _hiddenTopmost.Where(h => h.Value).Select(h => h.Key))
            {
                // Shows the window without moving, sizing, reordering or activating it.
                User32.SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0, User32.SWP_NOMOVE | User32.SWP_NOSIZE | User32.SWP_NOZORDER | User32.SWP_NOACTIVATE | User32.SWP_SHOWWINDOW);
            }

            _hiddenTopmost.Clear();
        }

        public void HideTopmostWindows()
        {
            // Only visible windows are recorded, so a restore never shows a window that was
            // already hidden.
            foreach (var handle in GetTopmostWindows().Where(User32.IsWindowVisible))
            {
                _hiddenTopmost[handle] = true;
                User32.SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0, User32.SWP_NOMOVE | User32.SWP_NOSIZE | User32.SWP_NOZORDER | User32.SWP_NOACTIVATE | User32.SWP_HIDEWINDOW);
            }
        }

        public void Close()
        {
            // Forgets every window without hiding any of them. The event lets listeners drop their
            // simulated list. The callbacks from Initialize are kept.
            _configurations.Clear();
            _windows.Clear();
            _handles.Clear();
            _hiddenTopmost.Clear();
            SimulatedWindowsUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The new area, given in the physical pixels of the screen that it lands on, as a system
        /// aware window is placed; the size is the old area's, so a moved window keeps its size.
        /// </summary>
        public Rectangle ToSystemAwareWindowArea(Rectangle oldArea, Rectangle newArea, ICollection<IScreenInfo> screens)
        {
            // The screen is picked by where the new area lies in per-monitor space. Location and
            // size are then converted with that screen's scale.
            var screen = screens.GetScreen(newArea, DpiAwareness.PerMonitorAware);
            var location = _uiDpiService.PerMonitorToSystem(new Rectangle(newArea.Location, Size.Empty), screen).Location;
            var size = _uiDpiService.PerMonitorToSystem(new Rectangle(Point.Empty, oldArea.Size), screen).Size;
            return new Rectangle(location, size);
        }

        public void Activate(object window)
        {
            // Managed windows are activated and raw handles are brought to the foreground. Any
            // other object is ignored.
            if (window is IWindow managed)
            {
                managed.Activate();
            }
            else if (window is IntPtr handle)
            {
                User32.SetForegroundWindow(handle);
            }
        }

        public void OnMouseMove(MouseMoveEventArgs args)
        {
            // A move over a simulated window is consumed so the selection does not react to it.
            // Nothing is forwarded.
            var configuration = SimulatedAt(args.MousePosition);
            if (configuration != null)
            {
                args.Handled = true;
            }
        }

        public void OnMouseDown(MouseInputEventArgs args)
        {
            if (SimulatedAt(args.MousePosition)?.WindowViewModel is ISimulatedWindowViewModel simulated)
            {
                simulated.MouseDown(args);
                args.Handled = true;
            }
        }

        public void OnMouseUp(MouseInputEventArgs args)
        {
            if (SimulatedAt(args.MousePosition)?.WindowViewModel is ISimulatedWindowViewModel simulated)
            {
                simulated.MouseUp(args);
                args.Handled = true;
            }
        }

        /// <summary>Keys go to the simulated windows that the mouse is over.</summary>
        public void OnKeyDown(KeyboardInputEventArgs args)
        {
            // Keys carry no position, so the cursor position decides the target.
            if (SimulatedAt(GetPerMonitorCursorPosition())?.WindowViewModel is ISimulatedWindowViewModel simulated)
            {
                // Unlike mouse input, keys are forwarded without being marked handled.
                simulated.KeyDown(args);
            }
        }

        public void OnKeyUp(KeyboardInputEventArgs args)
        {
            if (SimulatedAt(GetPerMonitorCursorPosition())?.WindowViewModel is ISimulatedWindowViewModel simulated)
            {
                simulated.KeyUp(args);
            }
        }

        /// <summary>
        /// A snapshot list, so callers may change _handles while they iterate.
        /// </summary>
        private IEnumerable<IntPtr> Handles(WindowBehaviours behaviour) => _handles.Where(h => h.Value.HasFlag(behaviour)).Select(h => h.Key).ToList();

        /// <summary>
        /// The simulated window under the point. Only while the input provider takes the input do
        /// the windows need it simulated; otherwise they get it themselves.
        /// </summary>
        private IWindowConfiguration SimulatedAt(Point position)
        {
            // Null when the provider is missing or disabled. Otherwise it is the first visible
            // simulated configuration, in registration order, whose area holds the point.
            return _selectionProvider?.IsEnabled != true ? null : _configurations.FirstOrDefault(c =>
                c.Behaviours.HasFlag(WindowBehaviours.Simulated) &&
                c.WindowViewModel.IsVisible &&
                c.WindowViewModel.Window.TryGetHandle(out var handle) &&
                GetPerMonitorWindowArea(handle).Contains(position));
        }

        private static IntPtr[] HandlesOf(object window)
        {
            // Cached handles win over the window's own. An empty cache falls through to
            // TryGetHandle. A zero IntPtr yields one zero handle, which RegisterWindow skips.
            return window switch
            {
                IntPtr handle => new[] { handle },
                IWindowWithCachedHandles cached when cached.WindowHandles?.Length > 0 => cached.WindowHandles,
                IWindow managed when managed.TryGetHandle(out var handle) => new[] { handle },
                _ => new IntPtr[0],
            };
        }

        private static void SetExtendedStyle(IntPtr handle, int style, bool enabled)
        {
            var current = User32.GetWindowLong(handle, User32.GWL_EXSTYLE);
            // Read, then write, so the other extended styles stay as they were.
            User32.SetWindowLong(handle, User32.GWL_EXSTYLE, enabled ? current | style : current & ~style);
        }
    }
}
