using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Input;
using UiPath.Shared.Activities.Recorder.Design;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.WindowsApi;
using KeyboardInputEventArgs = UiPath.Shared.Recorder.Contracts.KeyboardInputEventArgs;
using MouseButton = UiPath.Shared.Recorder.Enums.MouseButton;
using Point = System.Drawing.Point;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// The manager's private helpers. Points and areas are in the physical pixels of the screens
    /// (per-monitor aware) unless said otherwise; a selection window places its content in its own
    /// device-independent units, from the screen's top-left corner.
    /// </summary>
    internal partial class SelectionWindowManager
    {
        #region Coordinates

        /// <summary>A position of the input provider, kept within the screens.</summary>
        private MouseMoveEventArgs RectifyMousePosition(MouseMoveEventArgs args) => new MouseMoveEventArgs(Rectify(args.MousePosition), args.MouseButtons);

        private MouseInputEventArgs RectifyMousePosition(MouseInputEventArgs args) => new MouseInputEventArgs(Rectify(args.MousePosition), args.MouseButton);

        /// <summary>
        /// Points outside every screen come back unchanged. On a screen they are clamped to its
        /// last pixel, because Right and Bottom lie one past the edge: with bounds 0..1920, an X of
        /// 1925 becomes 1919.
        /// </summary>
        private Point Rectify(Point position)
        {
            var screen = _screenInfos.GetScreen(position.ToRectangleF(), DpiAwareness.PerMonitorAware);
            if (screen == null)
            {
                return position;
            }

            var bounds = screen.PerMonitorAwareBounds;
            return new Point(
                (int)Math.Max(bounds.Left, Math.Min(bounds.Right - 1, position.X)),
                (int)Math.Max(bounds.Top, Math.Min(bounds.Bottom - 1, position.Y)));
        }

        /// <summary>A position that a window gives on its screen, as a system aware process sees it, in physical pixels.</summary>
        private MouseMoveEventArgs ToPerMonitorAware(MouseMoveEventArgs args) => new MouseMoveEventArgs(ToPerMonitorAware(args.MousePosition), args.MouseButtons);

        private MouseInputEventArgs ToPerMonitorAware(MouseInputEventArgs args) => new MouseInputEventArgs(ToPerMonitorAware(args.MousePosition), args.MouseButton);

        private Point ToPerMonitorAware(Point position)
        {
            var screen = _screenInfos.GetScreen(position.ToRectangleF(), DpiAwareness.SystemAware);
            if (screen == null || screen.SystemAwareBounds.Width == 0 || screen.SystemAwareBounds.Height == 0)
            {
                return position;
            }

            // The scale is physical pixels per system-aware unit. A screen that a system-aware
            // process sees 1536 wide and that is 1920 wide in physical pixels gives 1.25, so a
            // point 768 units in lands 960 pixels in. The zero width and height guard above keeps
            // this division from running on an empty screen.
            var scaleX = screen.PerMonitorAwareBounds.Width / screen.SystemAwareBounds.Width;
            var scaleY = screen.PerMonitorAwareBounds.Height / screen.SystemAwareBounds.Height;
            // The offset from the screen's system-aware corner is scaled and then added to its
            // physical corner, so screens that are not at the origin map correctly.
            return new Point(
                (int)Math.Round(screen.PerMonitorAwareBounds.Left + (position.X - screen.SystemAwareBounds.Left) * scaleX),
                (int)Math.Round(screen.PerMonitorAwareBounds.Top + (position.Y - screen.SystemAwareBounds.Top) * scaleY));
        }

        /// <summary>A screen position in the coordinates of the selection window over that screen.</summary>
        private MouseInputEventArgs ToSelectionWindow(MouseInputEventArgs args) => new MouseInputEventArgs(ToSelectionWindow(args.MousePosition), args.MouseButton);

        private MouseMoveEventArgs ToSelectionWindow(MouseMoveEventArgs args) => new MouseMoveEventArgs(ToSelectionWindow(args.MousePosition), args.MouseButtons);

        private Point ToSelectionWindow(Point position)
        {
            var screen = _screenRegistry.GetPerMonitorAwareScreen(position.ToRectangleF());
            return screen == null ? position : Point.Round(ToWindowRegion(screen, position.ToRectangleF()).Location);
        }

        private static RectangleF ToWindowRegion(SelectionScreenInfo screen, RectangleF region)
        {
            // A DPI factor of zero or less is treated as 1. With a factor of 1.5 and a screen
            // starting at X 1920, a region at X 2220 and 300 wide becomes X 200 and 200 wide in
            // the window's units.
            var factor = (float)(screen.DpiFactor > 0 ? screen.DpiFactor : 1);
            return new RectangleF(
                (region.X - screen.PerMonitorAwareBounds.X) / factor,
                (region.Y - screen.PerMonitorAwareBounds.Y) / factor,
                region.Width / factor,
                region.Height / factor);
        }

        /// <summary>The point within a window's area, in the window's own units.</summary>
        private Point GetLocalPoint(Rectangle area, Point cursorPosition)
        {
            var screen = _screenRegistry.GetPerMonitorAwareScreen(area);
            var factor = screen?.DpiFactor > 0 ? screen.DpiFactor : 1;
            // The cast truncates rather than rounds, so a local point never passes the far edge of
            // the area.
            return new Point((int)((cursorPosition.X - area.X) / factor), (int)((cursorPosition.Y - area.Y) / factor));
        }

        private bool TryConvertToClientCoordinates(IWindow window, Point point, out Point localPoint)
        {
            localPoint = Point.Empty;
            // This fails for a hidden window, a window without a handle, or a point outside the
            // window; localPoint is then Point.Empty.
            if (window == null || !window.IsVisible || !window.TryGetHandle(out var handle))
            {
                return false;
            }

            var area = _windowRegistry.GetPerMonitorWindowArea(handle);
            if (!area.Contains(point))
            {
                return false;
            }

            localPoint = GetLocalPoint(area, point);
            return true;
        }

        private Point GetCursorPosition() => _windowRegistry.GetPerMonitorCursorPosition();

        private CombinedArea DrawingAreaOf(SelectionScreenInfo screen)
        {
            // No application gives no drawing area. An application that already describes a
            // combined area keeps it, and any other gets a visible area made from its own region.
            return screen.Application switch
            {
                null => null,
                ICombinedAreaDescriptorElement { CombinedArea: { } combined } => combined,
                var application => new CombinedArea(application.Region) { IsVisible = true },
            };
        }

        #endregion Coordinates

        #region Windows

        private void ConnectToWindow(IInputHandlerWindow window)
        {
            window.MouseMove += SelectionWindowMouseMove;
            window.MouseDown += SelectionWindowMouseDown;
            window.MouseUp += SelectionWindowMouseUp;
            window.KeyDown += SelectionWindowKeyDown;
            window.KeyUp += SelectionWindowKeyUp;
        }

        private void DisconnectFromWindow(IInputHandlerWindow window)
        {
            window.MouseMove -= SelectionWindowMouseMove;
            window.MouseDown -= SelectionWindowMouseDown;
            window.MouseUp -= SelectionWindowMouseUp;
            window.KeyDown -= SelectionWindowKeyDown;
            window.KeyUp -= SelectionWindowKeyUp;
        }

        private IEnumerable<IntPtr> SelectionWindowHandles()
        {
            // The handles are copied into a list at call time, and windows without a handle are
            // left out.
            return _selectionWindowViewModels.Select(vm => vm.Window.TryGetHandle(out var handle) ? handle : IntPtr.Zero).Where(h => h != IntPtr.Zero).ToList();
        }

        private void HideSelectionWindows()
        {
            _selectionWindowViewModels.ForEach(vm => vm.Window.Hide());
        }

        private void EnforceTopmostWindows()
        {
            _windowRegistry.EnforceTopmostWindows(IsTopMostEnabled);
        }

        private void EnforceSelectionWindowsTopmost()
        {
            foreach (var handle in SelectionWindowHandles())
            {
                _windowRegistry.AsTopMost(handle, IsTopMostEnabled);
            }
        }

        /// <summary>The helper and the editor stay above the selection windows.</summary>
        private void EnforceHelperTopmost()
        {
            foreach (var window in new IWindow[] { _helperWindowViewModel?.Window, _editorWindowViewModel?.Window })
            {
                if (window != null && window.TryGetHandle(out var handle))
                {
                    _windowRegistry.AsTopMost(handle, IsTopMostEnabled);
                }
            }
        }

        private void UpdateMousePassthroughMode()
        {
            _selectionWindowViewModels.ForEach(vm => UpdateWindowMousePassthroughMode(vm.Window, MousePassthroughMode));
        }

        /// <summary>A hoverable window lets the mouse reach the applications under it.</summary>
        private void UpdateWindowMousePassthroughMode(IWindow window, SelectionMousePassthroughMode mode)
        {
            if (window.TryGetHandle(out var handle))
            {
                _windowRegistry.AsTransparentWindow(handle, mode == SelectionMousePassthroughMode.Hoverable);
            }
        }

        /// <summary>Places a window beside the application, where it covers no selected element.</summary>
        private void UpdateWindowPosition(IntPtr handle)
        {
            // The screen that shows an application is preferred; otherwise the first screen is
            // used, and with no screens nothing moves.
            var screen = _screenInfos.FirstOrDefault(s => s.Application != null) ?? _screenInfos.FirstOrDefault();
            if (screen == null)
            {
                return;
            }

            var appArea = GetApplicationArea(screen);
            var windowArea = _windowRegistry.GetPerMonitorWindowArea(handle);
            // With no application area, the whole screen is used as the area to snap beside.
            var location = GetSnapWindowLocation(screen.PerMonitorAwareBounds, appArea == RectangleF.Empty ? screen.PerMonitorAwareBounds : appArea, windowArea.Size, GetSelectionArea(screen));
            _windowRegistry.SetPerMonitorWindowPos(handle, Point.Round(location.Location));
            // The helper has moved, so its cached area and title bar must be measured again before
            // they are used.
            if (handle == _helperWindowHandle)
            {
                _isHelperWindowAreaCalculusRequired = true;
            }
        }

        private void CenterToApplication(IWindow window)
        {
            if (!window.TryGetHandle(out var handle))
            {
                return;
            }

            var screen = _screenInfos.FirstOrDefault(s => s.Application != null) ?? _screenInfos.FirstOrDefault();
            if (screen == null)
            {
                return;
            }

            var appArea = GetApplicationArea(screen);
            var area = appArea == RectangleF.Empty ? screen.PerMonitorAwareBounds : appArea;
            var size = _windowRegistry.GetPerMonitorWindowArea(handle).Size;
            // This centers the window on the area: an area at X 100 and 1000 wide, with a window
            // 400 wide, puts the window at X 400. A window larger than the area starts before the
            // area.
            _windowRegistry.SetPerMonitorWindowPos(handle, new Point((int)(area.X + (area.Width - size.Width) / 2), (int)(area.Y + (area.Height - size.Height) / 2)));
        }

        private void CloseNotificationWindow(INotificationWindow window)
        {
            if (window == null)
            {
                return;
            }

            // The window is unregistered before it closes, so the registry holds no handle of a
            // closed window.
            _windowRegistry.UnRegisterWindowHandle(window);
            window.Close();
        }

        private void WindowRegistrySimulatedWindowsUpdated(object sender, EventArgs e)
        {
            DeniedWindowHandlesUpdated?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateHelperArea()
        {
            if (_helperWindowViewModel?.Window is not { } window || !window.TryGetHandle(out var handle))
            {
                _helperWindowArea = Rectangle.Empty;
                _helperWindowTitleBarArea = Rectangle.Empty;
                return;
            }

            _helperWindowHandle = handle;
            _helperWindowArea = _windowRegistry.GetPerMonitorWindowArea(handle);
            // The helper places the clicks it gets at its own area.
            _helperControlViewModel.Area = _helperWindowArea;
            var screen = _screenRegistry.GetPerMonitorAwareScreen(_helperWindowArea);
            // The caption height is scaled by the screen's DPI factor: 23 at a factor of 1.5 is
            // 34.5, which Math.Round takes to 34.
            var captionHeight = (int)Math.Round(_systemParametersService.CaptionHeight * (screen?.DpiFactor ?? 1));
            _helperWindowTitleBarArea = new Rectangle(_helperWindowArea.X, _helperWindowArea.Y, _helperWindowArea.Width, captionHeight);
            // Only a completed measurement clears the flag; the early return above leaves it as it
            // was.
            _isHelperWindowAreaCalculusRequired = false;
        }

        private Rectangle GetHelperTitleBarArea()
        {
            if (_isHelperWindowAreaCalculusRequired)
            {
                UpdateHelperArea();
            }

            return _helperWindowTitleBarArea;
        }

        /// <summary>
        /// Whether the mouse is on the helper, or drags it. The area is measured again when the
        /// helper moved or changed size and the caller allows it.
        /// </summary>
        private bool IsHelperMouseEvent(Point cursorPosition, bool updateArea)
        {
            if (_helperWindowViewModel?.Window is not { IsVisible: true })
            {
                return false;
            }

            // && binds tighter than ||, so an empty area is always measured, even when the caller
            // does not allow it.
            if (updateArea && _isHelperWindowAreaCalculusRequired || _helperWindowArea.IsEmpty)
            {
                UpdateHelperArea();
            }

            // While the helper is dragged, every mouse event is its own, wherever the cursor is.
            return _helperWindowViewModel.IsDragging || _helperWindowArea.Contains(cursorPosition);
        }

        private bool IsHighlightOptionsMouseEvent(Point cursorPosition)
        {
            if (_highlightOptionsViewModel?.IsVisible != true || _highlightOptionsViewModel.Window is not { } window)
            {
                return false;
            }

            // The area is kept until the options are shown again or a badge changes size, so most
            // mouse events need no window query.
            if (_isHighlightOptionsAreaCalculusRequired && window.TryGetHandle(out var handle))
            {
                _highlightOptionsArea = _windowRegistry.GetPerMonitorWindowArea(handle);
                _isHighlightOptionsAreaCalculusRequired = false;
            }

            return _highlightOptionsArea.Contains(cursorPosition);
        }

        private bool IsActionPickerMouseEvent(Point cursorPosition)
        {
            if (_actionPickerControlViewModel?.IsVisible != true)
            {
                return false;
            }

            if (_isActionPickerAreaCalculusRequired && _actionPickerWindowViewModel?.Window is { } window && window.TryGetHandle(out var handle))
            {
                _actionPickerArea = _windowRegistry.GetPerMonitorWindowArea(handle);
                _isActionPickerAreaCalculusRequired = false;
            }

            // The control's own hit test covers the case where the picker window's area has not
            // been measured yet.
            return _actionPickerControlViewModel.IsMouseOver(cursorPosition) || _actionPickerArea.Contains(cursorPosition);
        }

        #endregion Windows

        #region Keyboard

        /// <summary>The Windows key, and the switches to another window or to the start menu.</summary>
        private static bool IsWindowsSpecialKeys(KeyboardInputEventArgs args)
        {
            var alt = args.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Alt);
            var control = args.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control);
            // Alt+Tab, Alt+Esc and Ctrl+Esc switch windows or open the start menu.
            return args.Key == Key.LWin || args.Key == Key.RWin ||
                   alt && (args.Key == Key.Tab || args.Key == Key.Escape) ||
                   control && args.Key == Key.Escape;
        }

        private void KeyDownInternal(object sender, KeyboardInputEventArgs args)
        {
            // The window registry sees the key first, and a key it handles reaches no listener.
            _windowRegistry.OnKeyDown(args);
            if (args.Handled)
            {
                return;
            }

            KeyDown?.Invoke(sender, args);
        }

        /// <summary>
        /// A key goes to the open message box first, then to the listeners, then to the helper,
        /// which acts on it only while the selection is interactive.
        /// </summary>
        private void KeyUpInternal(object sender, KeyboardInputEventArgs args)
        {
            _windowRegistry.OnKeyUp(args);
            if (args.Handled)
            {
                return;
            }

            // While the message box is open, it takes every key and nothing behind it gets one.
            if (_messageBoxEx is { IsVisible: true })
            {
                _messageBoxEx.ProcessKey(args.Key);
                args.Handled = true;
                return;
            }

            KeyUp?.Invoke(sender, args);
            // A key that a listener handled does not reach the helper.
            if (args.Handled || _helperWindowViewModel == null)
            {
                return;
            }

            if (IsInteractive)
            {
                _helperWindowViewModel.KeyPress(args);
            }
            else
            {
                _helperWindowViewModel.KeyPressNonInteractive(args);
            }
        }

        #endregion Keyboard

        #region Highlights

        private bool IsInProgressCallback() => _isInProgressCallback;

        private bool IsValidMouseButton(MouseButton button)
        {
            // && binds tighter than ||: the left button is always valid, and the right one only
            // when right-click selection is allowed.
            return button == MouseButton.Left || button == MouseButton.Right && _selectionOptions.AllowRightClickSelection;
        }

        private void SetDragStartPosition(Point? position)
        {
            _dragStartPosition = position;
            // Clearing the drag start also ends any resize, so the next drag looks up its
            // highlight again.
            if (position == null)
            {
                _resizingHighlight = null;
            }
        }

        private bool ShouldPreserveSelectedHighlight() => _selectionOptions.AutoShowEdit && _highlights.Any(h => h.IsSelected);

        /// <summary>Clears the hover, the highlight options and, unless kept, the selected highlight.</summary>
        private void ResetHighlightsState(bool preserveSelected = false)
        {
            ProcessHoverHighlight(null);
            _highlights.ForEach(h => h.IsMouseOver = false);
            SetHighlightOptions(null);
            if (!preserveSelected)
            {
                SetSelected(null);
            }
        }

        /// <summary>Shows the options of the pinned highlight beside it; null hides them.</summary>
        private void SetHighlightOptions(IHighlightControlViewModel highlight)
        {
            if (highlight == null || highlight.PinType == PinType.None || !_selectionOptions.EnableHighlightOptions || !IsInteractive)
            {
                if (_highlightOptionsViewModel?.Highlight != null)
                {
                    _highlightOptionsViewModel.Highlight = null;
                    _highlightOptionsViewModel.Window?.Hide();
                }

                return;
            }

            // The same highlight again keeps the window where it is.
            if (_highlightOptionsViewModel.Highlight == highlight)
            {
                return;
            }

            _highlightOptionsViewModel.Highlight = highlight;
            // Anchoring shows only on the target, and only when changing the anchor is allowed.
            highlight.IsAnchoringVisible = highlight.IsTarget && _selectionOptions.EnableChangeAnchor;
            if (_highlightOptionsViewModel.Window is { } window)
            {
                window.Show();
                if (window.TryGetHandle(out var handle))
                {
                    var size = _windowRegistry.GetPerMonitorWindowArea(handle).Size;
                    // The window's bottom-right corner is set on the highlight's top-right corner,
                    // which places it above the highlight. A highlight with Right 500 and Top 300
                    // and a window 120 by 40 give (380, 260).
                    _windowRegistry.SetPerMonitorWindowPos(handle, new Point((int)highlight.AbsoluteRegion.Right - size.Width, (int)highlight.AbsoluteRegion.Top - size.Height));
                }
            }

            // The window moved, so its cached hit area must be measured again.
            _isHighlightOptionsAreaCalculusRequired = true;
        }

        private void HideHighlightAnchoring()
        {
            _highlights.ForEach(h => h.IsAnchoringVisible = false);
        }

        /// <summary>Hides the highlights of the application, or of all applications; custom ones only when asked.</summary>
        private void HideHighlights(bool includeCustom, IDescriptorElement application)
        {
            // A null application hides the highlights of every application and records that all
            // were hidden.
            _hideAllHighlightsCalled = application == null;
            // Selection highlights always match; the others match only when includeCustom is set.
            _selectionWindowViewModels.ForEach(vm => vm.Hide(h => (includeCustom || h.Type == HighlightType.Selection) && BelongsTo(h, application)));
        }

        private void RestoreHighlights(IDescriptorElement application)
        {
            _hideAllHighlightsCalled = false;
            _selectionWindowViewModels.ForEach(vm => vm.Show(h => BelongsTo(h, application)));
        }

        private void DisableHighlights(Func<ISelectionWindowViewModel, IHighlightBaseViewModel, bool> filter)
        {
            _selectionWindowViewModels.ForEach(vm => vm.Disable(h => filter(vm, h)));
        }

        private void EnableHighlights(Func<ISelectionWindowViewModel, IHighlightBaseViewModel, bool> filter)
        {
            _selectionWindowViewModels.ForEach(vm => vm.Enable(h => filter(vm, h)));
        }

        private static bool BelongsTo(IHighlightBaseViewModel highlight, IDescriptorElement application)
        {
            // A null application matches every highlight.
            return application == null || application.Contains(highlight.AbsoluteRegion);
        }

        private IHighlightControlViewModel GetHighlightTarget()
        {
            return _highlights.FirstOrDefault(h => h.IsTarget && h.PinType == PinType.Active);
        }

        /// <summary>One more anchor can be added to the target, within the anchor limit (none when 0).</summary>
        private bool CanAddAnchor()
        {
            return _selectionOptions.EnableAddAnchor &&
                   _selectionOptions.ElementTypes.HasFlag(SelectionElementTypes.Anchor) &&
                   GetHighlightTarget() != null &&
                   (_selectionOptions.AnchorLimit <= 0 || _highlights.Count(h => h.IsAnchor) < _selectionOptions.AnchorLimit);
        }

        private void HighlightControlViewModelSelect(IHighlightControlViewModel sender, EventArgs e)
        {
            HighlightSelectedChanged?.Invoke(sender, e);
        }

        private void HighlightControlPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IHighlightControlViewModel.RenderingType) && sender is IHighlightControlViewModel highlight)
            {
                HighlightRenderingTypeChanged?.Invoke(highlight, EventArgs.Empty);
            }
        }

        private void HighlightControlElementBadgeSizeChanged(IHighlightControlViewModel sender, EventArgs e)
        {
            _isHighlightOptionsAreaCalculusRequired = true;
        }

        /// <summary>The option picked on a highlight acts on that highlight, then the options close.</summary>
        private void HighlightOptionsClicked(object sender, HighlightOptionType option)
        {
            // The highlight is read before SetHighlightOptions(null) clears it from the options.
            var highlight = _highlightOptionsViewModel.Highlight;
            SetHighlightOptions(null);
            switch (option)
            {
                case HighlightOptionType.Ok:
                    _selectionActions.Stop();
                    break;
                case HighlightOptionType.Cancel:
                    _selectionActions.Cancel();
                    break;
                case HighlightOptionType.AddAnchor:
                    AddAnchor();
                    break;
                case HighlightOptionType.Edit:
                    SetSelected(highlight?.Element);
                    break;
                // Delete without a highlight does nothing.
                case HighlightOptionType.Delete when highlight != null:
                    HighlightDeleted?.Invoke(highlight, EventArgs.Empty);
                    break;
            }
        }

        private void Disconnect(IElementEditorWindowViewModel viewModel)
        {
            if (viewModel != null)
            {
                viewModel.KeyPressed -= EditorWindowKeyPressed;
            }
        }

        private void EditorWindowKeyPressed(object sender, KeyboardInputEventArgs args)
        {
            // Keys from the editor take the same route as keys from the selection windows, message
            // box first.
            KeyUpInternal(sender, args);
        }

        #endregion Highlights

        #region Offset point

        /// <summary>The offset point of the screen under the cursor, when it is being dragged or the cursor is on it.</summary>
        private IOffsetPointViewModel GetOffsetPoint(Point cursorPosition)
        {
            var screen = _screenRegistry.GetPerMonitorAwareScreen(cursorPosition.ToRectangleF());
            var offsetPoint = screen?.ViewModel?.OffsetPoint;
            if (offsetPoint is not { IsVisible: true, IsInteractive: true })
            {
                return null;
            }

            // A point being dragged keeps the input even after the cursor leaves it.
            return offsetPoint.IsDragging || offsetPoint.GetInputPriority(ToSelectionWindow(cursorPosition)) != InputPriority.None ? offsetPoint : null;
        }

        private bool IsOffsetPointMouseEvent(Point cursorPosition, out IOffsetPointViewModel offsetPoint)
        {
            offsetPoint = _selectionOptions.PointOptions.Enable ? GetOffsetPoint(cursorPosition) : null;
            return offsetPoint != null;
        }

        #endregion Offset point

        #region Region selection and resize

        private bool IsValidRegionSize(Point start, Point end)
        {
            // Both the width and the height must reach MinimumRegionSize, so a thin line is not a
            // region.
            return Math.Abs(end.X - start.X) >= MinimumRegionSize && Math.Abs(end.Y - start.Y) >= MinimumRegionSize;
        }

        private bool IsRegionSelectionLive() => _selectionWindowViewModels.Any(vm => vm.RegionSelection.IsVisible);

        private static RectangleF RegionBetween(Point start, Point end) =>
            RectangleF.FromLTRB(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Max(start.X, end.X), Math.Max(start.Y, end.Y));

        /// <summary>Draws the region from where the drag started to the cursor, on the screen where it started.</summary>
        private void RegionSelectionMouseMove(Point cursorPosition)
        {
            // The first move of a drag only records where the drag starts.
            if (_dragStartPosition is not { } start)
            {
                SetDragStartPosition(cursorPosition);
                return;
            }

            var region = RegionBetween(start, cursorPosition);
            // The region is drawn on the window of the screen where the drag started, even when
            // the cursor crosses onto another screen.
            var screen = _screenRegistry.GetPerMonitorAwareScreen(start.ToRectangleF());
            if (screen?.ViewModel == null)
            {
                return;
            }

            screen.ViewModel.RegionSelection.Region = ToWindowRegion(screen, region);
            screen.ViewModel.RegionSelection.IsVisible = true;
            RegionSelectionChanged?.Invoke(this, new RegionSelectionChangedEventArgs(region, IsValidRegionSize(start, cursorPosition)));
        }

        /// <summary>
        /// Ends the drag. With an action picker the region stays drawn until an action is picked;
        /// otherwise it is selected at once.
        /// </summary>
        private void RegionSelectionMouseUp(MouseInputEventArgs args)
        {
            if (_dragStartPosition is not { } start || !IsValidRegionSize(start, args.MousePosition))
            {
                // A drag that is too small, or that never started, drops the picker too and goes
                // back to element selection.
                ResetRegionSelection(true);
                SelectionMode = SelectionMode.Element;
                return;
            }

            var region = RegionBetween(start, args.MousePosition);
            var screen = _screenRegistry.GetPerMonitorAwareScreen(start.ToRectangleF());
            // The region becomes an anchor only in add mode and when a target is already active.
            var elementType = AnchorMode == AnchorMode.Add && GetHighlightTarget() != null ? ElementType.Anchor : ElementType.Target;
            // Without an application on the start screen, the first application that the region
            // overlaps is used, which may be none.
            var regionInfo = new RegionInfo(screen?.Application ?? _applications.FirstOrDefault(a => a.Region.IntersectsWith(region)), region, elementType);
            // With an action picker the method returns here, before the reset, so the drawn region
            // stays visible while the picker is open.
            if (_actionPickerControlViewModel != null && _actionPickerWindowViewModel?.Window is { } picker)
            {
                _actionPickerControlViewModel.RegionInfo = null;
                picker.SafeShow();
                _isActionPickerAreaCalculusRequired = true;
                return;
            }

            RegionSelected?.Invoke(this, regionInfo);
            ResetRegionSelection();
        }

        /// <summary>Selects the region that the action picker holds, when it holds one, and leaves region selection.</summary>
        private void EndRegionSelection()
        {
            if (_actionPickerControlViewModel?.RegionInfo is { } regionInfo)
            {
                RegionSelected?.Invoke(this, regionInfo);
                // The held region is cleared so that it cannot be selected twice.
                _actionPickerControlViewModel.RegionInfo = null;
            }

            _actionPickerControlViewModel?.Hide();
            ResetRegionSelection(true);
        }

        /// <summary>Removes the drawn region; the action picker stays while it is pinned, unless forced.</summary>
        private void ResetRegionSelection(bool force = false)
        {
            _selectionWindowViewModels.ForEach(vm => vm.RegionSelection.IsVisible = false);
            // A pinned picker survives an ordinary reset; only a forced reset hides it.
            if (force || _actionPickerControlViewModel?.IsPinned != true)
            {
                _actionPickerControlViewModel?.Hide();
            }

            // This also ends any resize in progress.
            SetDragStartPosition(null);
        }

        /// <summary>The highlight whose resize handle the drag started on.</summary>
        private IHighlightControlViewModel GetResizingHighlight()
        {
            if (_resizingHighlight == null && _dragStartPosition is { } start)
            {
                // The highlight is looked up once per drag, from the drag's start point. Its
                // region at that moment is kept, so every move is measured from where the resize
                // began.
                _resizingHighlight = _highlights.FirstOrDefault(h => h.IsResizeVisible && h.IsMouseOverResize && h.AbsoluteRegion.Contains(start));
                _resizingStartRegion = _resizingHighlight?.AbsoluteRegion ?? RectangleF.Empty;
            }

            return _resizingHighlight;
        }

        /// <summary>
        /// The top-left corner stays fixed, and the right and bottom edges stay at least
        /// MinimumRegionSize beyond it, even when the cursor crosses back over the corner.
        /// </summary>
        private RectangleF ResizedRegion(Point cursorPosition) =>
            RectangleF.FromLTRB(_resizingStartRegion.Left, _resizingStartRegion.Top,
                Math.Max(_resizingStartRegion.Left + (float)MinimumRegionSize, cursorPosition.X),
                Math.Max(_resizingStartRegion.Top + (float)MinimumRegionSize, cursorPosition.Y));

        private void ElementResizeMouseMove(Point cursorPosition)
        {
            if (GetResizingHighlight() is not { } highlight)
            {
                return;
            }

            var region = ResizedRegion(cursorPosition);
            // Without a screen under the new region the highlight is not redrawn, but listeners
            // still get the new region.
            var screen = _screenRegistry.GetPerMonitorAwareScreen(region);
            if (screen != null)
            {
                highlight.Region = ToWindowRegion(screen, region);
            }

            HighlightResizing?.Invoke(this, new HighlightResizingEventArgs(highlight, region));
        }

        private void ElementResizeMouseUp(Point cursorPosition)
        {
            if (GetResizingHighlight() is { } highlight)
            {
                HighlightResized?.Invoke(this, new HighlightResizingEventArgs(highlight, ResizedRegion(cursorPosition)));
            }

            SetHighlightsFade(false);
            // The lookup is cleared so that the next drag finds its highlight afresh.
            _resizingHighlight = null;
        }

        #endregion Region selection and resize
    }
}
