/*
 * Declares the operations of a window registry. Windows are registered and unregistered by native
 * handle, window object or configuration, each with behaviour flags, and the registry is queried
 * for simulated, ignored and topmost handle sets. Windows are placed, sized, hidden and restyled,
 * with separate system-aware and per-monitor variants for areas and positions, and mouse and
 * keyboard input events are forwarded in. Initialize takes the screen descriptions and two
 * callbacks, one given a handle and one given a window. SimulatedWindowsUpdated signals changes to
 * the simulated set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using Point = System.Drawing.Point;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal interface IWindowRegistry
    {
        event EventHandler SimulatedWindowsUpdated;

        void Initialize(
            SelectionScreenInfo[] screenInfos,
            Action<IntPtr> updateWindowPosition,
            Action<IWindow> centerToApplication
            );

        /// <summary>
        /// Simulated and ignored windows come back as int arrays, unlike the IntPtr handles used
        /// elsewhere in this contract, so callers convert between the two.
        /// </summary>
        int[] GetSimulatedWindows();
        int[] GetIgnoredWindows();
        IEnumerable<IntPtr> GetTopmostWindows();
        IEnumerable<IntPtr> GetWindowHandles(object sender);

        void RegisterWindow(IntPtr windowHandle, WindowBehaviours behaviours);
        void RegisterWindow(IWindow window, WindowBehaviours behaviours);
        void RegisterWindow(IWindowConfiguration windowConfiguration);
        /// <summary>
        /// Takes an untyped window object and reports handles as an array; when no behaviours are
        /// passed, WindowBehaviours.IgnoredSimulated is used.
        /// </summary>
        IntPtr[] RegisterWindowHandle(object window, WindowBehaviours behaviours = WindowBehaviours.IgnoredSimulated);
        IntPtr[] UnRegisterWindowHandle(object window);
        void RemoveIgnored(Predicate<IntPtr> filter);

        /// <summary>
        /// Redraw is forced unless the caller passes false, here and in SetPerMonitorWindowPos.
        /// </summary>
        void SetWindowPos(IntPtr hWnd, Point location, bool forceRedraw = true);
        void SetWindowArea(IntPtr hWnd, Rectangle area);
        void SetSystemAwareWindowArea(IntPtr hWnd, Rectangle area);
        void SetPerMonitorWindowArea(IntPtr hWnd, Rectangle area);
        void SetPerMonitorWindowPos(IntPtr hWnd, Point location, bool forceRedraw = true);
        Window GetSingleTopmostWindowAsOwner();
        IEnumerable<RectangleF> GetTopmostWindowsAreas();

        Rectangle GetWindowArea(IntPtr hWnd);
        Rectangle GetPerMonitorWindowArea(IntPtr hWnd);
        Point GetPerMonitorCursorPosition();

        void UpdateSnapWindowsPositions();
        void UpdateWindowPosition(IWindowConfiguration windowConfiguration, SizeF? size = null);

        void HideWindow(IWindowConfiguration windowConfiguration);
        void HideAll();
        void HideAll(Func<IWindowConfiguration, bool> filter);
        /// <summary>
        /// The result is a nullable point, so callers must handle a null return.
        /// </summary>
        Point? HideWindowIfRequired(IntPtr handle, Func<Rectangle, bool> windowAreaFilter);

        bool IsTransparentWindow(IntPtr handle);
        void AsTransparentWindow(IntPtr handle, bool enabled = true);
        void AsToolWindow(IntPtr handle, bool enabled = true);
        /// <summary>
        /// Unlike AsTransparentWindow and AsToolWindow, the flag has no default and must always be
        /// given.
        /// </summary>
        void AsTopMost(IntPtr handle, bool isTopmostEnabled);
        void MoveWindowOffScreen(IntPtr handle);
        void EnforceTopmostWindows(bool isTopmostEnabled);
        void RestoreTopmostWindows();
        void HideTopmostWindows();

        void Close();
        /// <summary>
        /// Receives the screens as an argument instead of using those given to Initialize.
        /// </summary>
        Rectangle ToSystemAwareWindowArea(Rectangle oldArea, Rectangle newArea, ICollection<IScreenInfo> screens);
        void Activate(object window);
        void OnMouseMove(MouseMoveEventArgs args);
        void OnMouseDown(MouseInputEventArgs args);
        void OnMouseUp(MouseInputEventArgs args);
        void OnKeyDown(KeyboardInputEventArgs args);
        void OnKeyUp(KeyboardInputEventArgs args);
        
    }
}
