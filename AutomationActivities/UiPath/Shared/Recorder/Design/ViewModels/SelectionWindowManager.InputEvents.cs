/*
 * Routes mouse and keyboard input from two sources, the selection input provider and the selection
 * window, into one set of shared handlers. Provider handlers queue their work through the
 * dispatcher service and return at once, while window handlers first convert positions to
 * per-monitor-aware coordinates and then call the handlers directly. The move, down and up
 * handlers test the cursor against the overlays in a fixed order: offset point, highlight options,
 * helper window, action picker, and finally the drawing area. A left press on the drawing area
 * stores a drag start position, moves use it to switch into Region or ElementResize mode, and the
 * release finishes that drag and returns to Element mode. Wheel input sets the screen window to
 * Hoverable passthrough and uses an event counter with a 400 ms delay to find the end of a wheel
 * burst before reverting it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels;

internal partial class SelectionWindowManager : ISelectionWindowManager
{
    #region SelectionProvider Events

    /// <summary>
    /// Runs before the wheel event itself and switches the window of the screen under the cursor to
    /// Hoverable, so the wheel can pass through. It is skipped when the wheel cannot be handled,
    /// when the manager is already Hoverable, or while a burst is running, because the window was
    /// already switched at the start of that burst.
    /// </summary>
    private void SelectionProviderPreviewMouseWheel(object sender, PreviewMouseWheelEventArgs args)
    {
        if (!CanHandleMouseWheel() || MousePassthroughMode == SelectionMousePassthroughMode.Hoverable || _isInMouseWheelSequence)
        {
            _logger?.Log($"PreviewMouseWheel ignored with {nameof(_isInMouseWheelSequence)}={_isInMouseWheelSequence}, {nameof(IsInteractive)}={IsInteractive}, {nameof(SelectionMode)}={SelectionMode}");
            return;
        }

        // The screen is looked up with a zero-size rectangle at the cursor point, and nothing
        // changes when no registered screen contains it.
        var screen = _screenRegistry.GetPerMonitorAwareScreen(args.MousePosition.ToRectangleF());
        if (screen == null)
        {
            return;
        }

        _logger?.Log($"PreviewMouseWheel Id=[{_mouseWheelEventId}] ::: Set {nameof(SelectionMousePassthroughMode)} to {nameof(SelectionMousePassthroughMode.Hoverable)} for {screen.ViewModel.WindowTitle} ");
        UpdateWindowMousePassthroughMode(screen.ViewModel.Window, SelectionMousePassthroughMode.Hoverable);
    }

    private void SelectionProviderMouseWheel(object sender, MouseInputWheelEventArgs args)
    {
        _dispatcherService.InvokeAsync(() => MouseWheelInternal(sender, args));
    }

    private void SelectionProviderMouseMove(object sender, MouseMoveEventArgs args)
    {
        // Move, down and up events from the provider pass through RectifyMousePosition before they
        // are queued, so the shared handlers receive corrected coordinates.
        _dispatcherService.InvokeAsync(() => MouseMoveInternal(sender, RectifyMousePosition(args)));
    }

    private void SelectionProviderMouseDown(object sender, MouseInputEventArgs args)
    {
        _dispatcherService.InvokeAsync(() => MouseDownInternal(sender, RectifyMousePosition(args)));
    }

    private void SelectionProviderMouseUp(object sender, MouseInputEventArgs args)
    {
        // MouseUpInternalAsync returns a Task that is handed to the dispatcher call, and this
        // handler does not wait for it.
        _dispatcherService.InvokeAsync(() => MouseUpInternalAsync(sender, RectifyMousePosition(args)));
    }

    private void SelectionProviderKeyDown(object sender, KeyboardInputEventArgs args)
    {
        _dispatcherService.InvokeAsync(() =>
        {
            // Windows special keys cancel the whole selection through _selectionActions and never
            // reach KeyDownInternal.
            if (IsWindowsSpecialKeys(args))
            {
                _selectionActions.Cancel();
            }
            else
            {
                KeyDownInternal(sender, args);
            }
        });
    }

    private void SelectionProviderKeyUp(object sender, KeyboardInputEventArgs args)
    {
        _dispatcherService.InvokeAsync(() => KeyUpInternal(sender, args));
    }

    #endregion

    #region SelectionWindow Events

    private void SelectionWindowMouseMove(object sender, MouseMoveEventArgs args)
    {
        // Window mouse events are dropped when not interactive, or while the provider is enabled
        // during a region or resize drag, so that the drag is driven by provider events alone.
        if (!IsInteractive || !CanHandleSelectionWindowMouseEvent())
        {
            return;
        }

        var perMonitorAwareArgs = ToPerMonitorAware(args);
        MouseMoveInternal(sender, perMonitorAwareArgs);
    }

    private void SelectionWindowMouseDown(object sender, MouseInputEventArgs args)
    {
        if (!IsInteractive || !CanHandleSelectionWindowMouseEvent())
        {
            return;
        }

        var perMonitorAwareArgs = ToPerMonitorAware(args);
        MouseDownInternal(sender, perMonitorAwareArgs);
    }

    private bool CanHandleSelectionWindowMouseEvent()
    {
        // The && binds tighter than the ||, so this returns true when the provider is null or
        // disabled (?. gives null, and null != true), or when the mode is neither Region nor
        // ElementResize. For example, with the provider enabled and the mode set to Region, it
        // returns false.
        return _selectionInputProvider?.IsEnabled != true ||
               SelectionMode != SelectionMode.Region &&
               SelectionMode != SelectionMode.ElementResize;
    }

    private void SelectionWindowMouseUp(object sender, MouseInputEventArgs args)
    {
        // Unlike move and down, a window mouse up has no interactivity or mode check, so every
        // release reaches the shared handler and can end a drag. The handler is started and not
        // awaited.
        var perMonitorAwareArgs = ToPerMonitorAware(args);
        MouseUpInternalAsync(sender, perMonitorAwareArgs).DoNotAwait();
    }

    private void SelectionWindowKeyDown(object sender, KeyboardInputEventArgs args)
    {
        KeyDownInternal(sender, args);
    }

    private void SelectionWindowKeyUp(object sender, KeyboardInputEventArgs args)
    {
        KeyUpInternal(sender, args);
    }

    #endregion

    #region SelectionProvider Events handlers

    /// <summary>
    /// async void because of the awaited delay that ends the burst. The first half handles the
    /// current wheel step, and the second half, after the delay, runs only for the newest event of
    /// a burst.
    /// </summary>
    private async void MouseWheelInternal(object sender, MouseInputWheelEventArgs args)
    {
        if (!IsInteractive)
        {
            return;
        }

        RectangleF mRect = args.MousePosition.ToRectangleF();
        var screen = _screenRegistry.GetPerMonitorAwareScreen(mRect);
        if (screen == null || !CanHandleMouseWheel())
        {
            _logger?.Log($"MouseWheel Id=[{_mouseWheelEventId}] ::: IGNORED with screen={screen?.ViewModel.WindowTitle}");
            // When the wheel cannot be handled, a window that the preview handler switched to
            // Hoverable is put back to None if None is the manager's mode. The burst flag is then
            // cleared so the next preview is not ignored.
            if (screen != null && MousePassthroughMode == SelectionMousePassthroughMode.None)
            {
                _logger?.Log($"MouseWheel Id=[{_mouseWheelEventId}] ::: Revert {nameof(SelectionMousePassthroughMode)} to {nameof(SelectionMousePassthroughMode.None)} for {screen.ViewModel.WindowTitle} ");
                UpdateWindowMousePassthroughMode(screen.ViewModel.Window, SelectionMousePassthroughMode.None);
            }

            _isInMouseWheelSequence = false;
            return;
        }

        // Only a window with a handle that the registry reports as transparent takes part. For any
        // other window the burst ends at once, and its passthrough mode is left as it is.
        if (!screen.ViewModel.Window.TryGetHandle(out var screenHandle) || !_windowRegistry.IsTransparentWindow(screenHandle))
        {
            _isInMouseWheelSequence = false;
            return;
        }

        // Each accepted wheel event increases the id. The delayed tail below compares the id
        // against its own copy to find out whether a later event has arrived.
        _mouseWheelEventId++;
        _isInMouseWheelSequence = true;
        var applicationArea = screen.GetApplicationArea();
        // A screen without an application area counts as not over the drawing area.
        var isPointOverDrawingArea = applicationArea?.Contains(args.MousePosition) ?? false;
        _logger?.Log($"MouseWheel Id=[{_mouseWheelEventId}] ::: {nameof(isPointOverDrawingArea)}={isPointOverDrawingArea} with Point={args.MousePosition} AND AppArea={applicationArea}");
        if (isPointOverDrawingArea)
        {
            // The first notification carries false, meaning the wheel step is still in progress.
            // Custom elements are then removed and the move is replayed at the same point so that
            // the hover state is rebuilt.
            var needEvent = new ProcessMouseWheelEventArgs(args.MousePosition, args.MouseButtons, false);
            MouseWheel?.Invoke(this, needEvent);

            RemoveCustomElements(e => true);
            MouseMoveInternal(this, args);
        }

        // Debounce example: three events at 0, 100 and 250 ms get ids 1, 2 and 3. The tails for
        // ids 1 and 2 wake at 400 and 500 ms, see id 3 and return, so only the tail for id 3 at
        // 650 ms finishes the burst.
        var crtId = _mouseWheelEventId;
        await Task.Delay(400);
        // The window may have started closing during the delay, and then nothing more is touched.
        if (IsClosing)
        {
            return;
        }

        if (crtId != _mouseWheelEventId)
        {
            _logger?.Log($"MouseWheel Id=[{_mouseWheelEventId}] ::: new event detected crtId={crtId} - nothing to do");
            return;
        }

        _isInMouseWheelSequence = false;
        // The window is reverted only when the manager-level mode is None. In other modes the
        // window keeps the passthrough set during the burst.
        if (MousePassthroughMode == SelectionMousePassthroughMode.None)
        {
            _logger?.Log($"MouseWheel Id=[{crtId}] ::: Revert {nameof(SelectionMousePassthroughMode)} to {nameof(SelectionMousePassthroughMode.None)} for {screen.ViewModel.WindowTitle} ");
            UpdateWindowMousePassthroughMode(screen.ViewModel.Window, SelectionMousePassthroughMode.None);
        }

        if (IsInteractive)
        {
            _logger?.Log($"MouseWheel Id=[{crtId}] ::: generate mouse move event with isMouseWheelCompleted=true");
            // The synthetic move uses the current cursor position rather than the wheel event's
            // position, because the cursor may have moved during the delay. The completed
            // notification (true) follows it.
            MouseMoveInternal(this, new MouseMoveEventArgs(GetCursorPosition(), args.MouseButtons));
            var needEvent = new ProcessMouseWheelEventArgs(args.MousePosition, args.MouseButtons, true);
            MouseWheel?.Invoke(this, needEvent);
        }
    }

    /// <summary>
    /// The window registry gets the event first, and if it marks the event handled the cursor is
    /// treated as off the drawing area. Otherwise the overlays are tested in priority order, and
    /// only the final branch may change SelectionMode or forward the move.
    /// </summary>
    internal void MouseMoveInternal(object sender, MouseMoveEventArgs args)
    {
        _windowRegistry.OnMouseMove(args);
        if (args.Handled)
        {
            _isMouseOnDrawingArea = false;
            return;
        }

        if (!IsInteractive)
        {
            return;
        }

        var cursorPosition = args.MousePosition;
        var inRegionSelection = SelectionMode == SelectionMode.Region || SelectionMode == SelectionMode.ElementResize;

        // A region selection that is still live while the left button is up is reset on the next
        // move.
        if (!args.IsLeftPressed && IsRegionSelectionLive())
        {
            ResetRegionSelection(true);
        }

        // whole app is windowed we need to check if the mouse point is inside the environment area first
        if (IsOffsetPointMouseEvent(cursorPosition, out var offsetPoint) && !inRegionSelection)
        {
            // The offset point wins over the other overlays except during a region or resize drag,
            // so a drag that passes over it keeps going.
            _isMouseOnDrawingArea = false;
            ProcessHoverHighlight(null);
            if (!offsetPoint.IsDragging)
            {
                if (offsetPoint.PointData.IsEmpty)
                {
                    // Position only - Reset and move the highlight
                    offsetPoint.Target?.MouseMove(cursorPosition);
                    SetHighlightOptions(offsetPoint.Target);
                }
                else
                {
                    // Fixed Anchoring - Mouse moves to the fixed anchor
                    ResetHighlightsState();
                }
            }

            // The offset point receives coordinates converted to selection-window space, while its
            // target above receives the screen position.
            offsetPoint.MouseMove(ToSelectionWindow(args).MousePosition);
        }
        else if (IsHighlightOptionsMouseEvent(cursorPosition))
        {
            _isMouseOnDrawingArea = false;
            ProcessHoverHighlight(null);
            // In any passthrough mode the options control gets no real input, so hover is
            // simulated at the cursor converted to the control's local coordinates. Handled then
            // stops further processing.
            if (MousePassthroughMode != SelectionMousePassthroughMode.None)
            {
                // To simulate hover _highlightOptionsControlViewModel needs to register in _simulatedInputProvider
                _simulatedInputProvider.UpdateSimulateHoverByPoint(_highlightOptionsViewModel.Window, GetLocalPoint(_highlightOptionsArea, cursorPosition));
                args.Handled = true;
            }
        }
        else if (IsHelperMouseEvent(cursorPosition, true) && (!inRegionSelection || _helperWindowViewModel.IsDragging))
        {
            // Moving the helper window around (on mouse down)
            if (_helperWindowViewModel.IsDragging)
            {
                // We need to update the _helperWindowArea manually, as the real window is not a child of the _selectionWindow
                UpdateHelperArea();
                // The new top-left is the cursor minus the grab offset stored on mouse down. For
                // example, a grab at (30,10) inside the window with the cursor at (500,300) gives
                // a left of 470 and a top of 290, while width and height stay the same.
                var helperRect = new Rectangle(
                    cursorPosition.X - _helperWindowDragOffset.X,
                    cursorPosition.Y - _helperWindowDragOffset.Y,
                    _helperWindowArea.Width,
                    _helperWindowArea.Height);
                // The client rectangle is converted to a system-aware area before it is applied to
                // the real window through its handle.
                var systemAwareArea = _windowRegistry.ToSystemAwareWindowArea(_helperWindowArea, helperRect, _screenInfos);
                _windowRegistry.SetSystemAwareWindowArea(_helperWindowHandle, systemAwareArea);
            }
            else if (_helperWindowViewModel.IsSimulated)
            {
                _helperWindowViewModel.MouseMove(args);
            }

            _isMouseOnDrawingArea = false;
            ResetHighlightsState();
        }
        else if (IsActionPickerMouseEvent(cursorPosition))
        {
            _isMouseOnDrawingArea = false;
        }
        else
        {
            // Only this branch marks the cursor as over the drawing area. A drag can start here
            // only when a left press stored _dragStartPosition.
            _isMouseOnDrawingArea = true;

            // CanHandleRegionSelect is computed first because of _dragStartPosition
            if (args.IsLeftPressed && !inRegionSelection && _dragStartPosition.HasValue)
            {
                // if we press outside a highlight we should try to return to region selection
                if (GetResizingHighlight() != null)
                {
                    // if we have a target, this means that we also have a highlight under mouse and we need to change to an element resize operation
                    SetHighlightsFade(true);
                    SelectionMode = SelectionMode.ElementResize;
                }
                else if (CanHandleRegionSelect(cursorPosition))
                {
                    // Region mode is entered only when CanHandleRegionSelect accepts the distance
                    // dragged from the stored start.
                    SelectionMode = SelectionMode.Region;
                }
            }

            // In Region mode a pressed move extends the rectangle, and an unpressed move only
            // refreshes hover when no element types are selectable. In ElementResize mode,
            // releasing the button clears the fade and drops back to Element mode.
            switch (SelectionMode)
            {
                case SelectionMode.Region:
                    if (args.IsLeftPressed)
                    {
                        RegionSelectionMouseMove(cursorPosition);
                    }
                    else if (_selectionOptions.ElementTypes == SelectionElementTypes.None)
                    {
                        SetHighlightOptions(_highlights.RefreshHoveredHighlight(cursorPosition));
                    }

                    break;

                case SelectionMode.ElementResize:
                    if (args.IsLeftPressed)
                    {
                        ElementResizeMouseMove(cursorPosition);
                    }
                    else
                    {
                        SetHighlightsFade(false);
                        SelectionMode = SelectionMode.Element;
                    }

                    break;

                default:
                    // Custom highlights on every screen receive the move, whether or not they are
                    // under the cursor.
                    _screenInfos.ForEach(s => s.ViewModel.AllHighlights.Where(h => h.Type == HighlightType.Custom)
                        .ForEach(h => h.MouseMove(cursorPosition)));

                    // Update the hover highlight
                    SetHighlightOptions(_highlights.RefreshHoveredHighlight(cursorPosition));

                    // Check for high priority input handling
                    if (_highlights.Any(h => h.GetInputPriority(cursorPosition) == InputPriority.High))
                    {
                        // Enable the editor/link/inplace highlights where the mouse position is in
                        ProcessHoverHighlight(null);
                        // A high-priority highlight under the cursor takes the move, which then
                        // does not reach MouseMove subscribers.
                        args.Handled = true;
                    }
                    else
                    {
                        // forward the mouse move
                        MouseMove?.Invoke(sender, args);
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Requires drag region selection to be enabled and a valid region size.
    /// _dragStartPosition.Value is read without a check, so callers must make sure it has a value.
    /// When anchors or the designer refuse, Idle mode with idle-element region selection, or Window
    /// mode with application region selection, still allows it.
    /// </summary>
    private bool CanHandleRegionSelect(Point cursorPosition)
    {
        if (!_selectionOptions.EnableRegionSelectionOnDrag)
        {
            return false;
        }

        if (!IsValidRegionSize(_dragStartPosition.Value, cursorPosition))
        {
            return false;
        }

        if (!CanAddAnchor() || !_designer.IsRegionSelectionAllowed())
        {
            if (!_selectionOptions.EnableIdleElementsRegionSelection || SelectionMode != SelectionMode.Idle)
            {
                if (!_selectionOptions.EnableApplicationRegionSelection || SelectionMode != SelectionMode.Window)
                {
                    return false;
                }
            }
        }

        return true;
    }

    private bool CanHandleMouseWheel()
    {
        // The wheel is refused during a region or resize drag as well as when the wheel mode is
        // disabled.
        return IsInteractive &&
               MouseWheelMode != SelectionMouseWheelMode.Disabled &&
               SelectionMode != SelectionMode.Region &&
               SelectionMode != SelectionMode.ElementResize;
    }

    private void SetHighlightsFade(bool enable)
    {
        _highlights.SetHighlightsFade(enable);
    }

    /// <summary>
    /// Fades custom highlights that overlap the hover highlight on its screen. The screen is found
    /// from the absolute region, while the overlap test uses the relative Region. Passing false
    /// clears the fade on every custom highlight of that screen.
    /// </summary>
    private void SetHoveredHighlightsFade(bool enable)
    {
        var targetRect = _hoverHighlight.Region;
        var targetBounds = _screenRegistry.GetPerMonitorAwareScreen(_hoverHighlight.AbsoluteRegion);
        var targetViewModel = targetBounds?.ViewModel;
        if (targetViewModel == null)
        {
            return;
        }

        targetViewModel.AllHighlights.ForEach(h =>
        {
            if (h is not ICustomHighlightViewModel customHighlight)
            {
                return;
            }

            customHighlight.IsFaded = enable && h.Region.IntersectsWith(targetRect);
        });
    }

    private void MouseDownInternal(object sender, MouseInputEventArgs args)
    {
        var cursorPosition = args.MousePosition;
        // The drag start is cleared on every press, so a start from an earlier press cannot leak
        // into this one. It is set again below only for a left press on the drawing area.
        SetDragStartPosition(null);

        if (IsOffsetPointMouseEvent(cursorPosition, out var offsetPoint))
        {
            // The false argument is passed to ResetHighlightsState before the offset point
            // receives the press in selection-window coordinates.
            ResetHighlightsState(false);
            offsetPoint.MouseDown(ToSelectionWindow(args));
        }
        else if (IsHighlightOptionsMouseEvent(cursorPosition))
        {
            _highlightOptionsViewModel.MouseDown(args);
        }
        else if (IsHelperMouseEvent(cursorPosition, false))
        {
            if (_helperWindowViewModel.IsSimulated)
            {
                // A simulated helper window starts a drag only when interactive and pressed inside
                // its title bar.
                var onDrag = IsInteractive && GetHelperTitleBarArea().Contains(cursorPosition);
                _helperWindowViewModel.MouseDown(args, onDrag);
            }

            if (_helperWindowViewModel.IsDragging)
            {
                // Stores where inside the helper the press landed, so that MouseMoveInternal can
                // keep this offset while dragging.
                _helperWindowDragOffset = new Point(cursorPosition.X - _helperWindowArea.Left, cursorPosition.Y - _helperWindowArea.Top);
            }
        }
        else if (IsActionPickerMouseEvent(cursorPosition))
        {
            _actionPickerControlViewModel.MouseDown(args);
            return;
        }
        else
        {
            _windowRegistry.OnMouseDown(args);
            if (args.Handled)
            {
                return;
            }

            if (!IsInteractive)
            {
                return;
            }

            // Topmost order is enforced before the button check, so clicks that are then ignored
            // still raise the helper and topmost windows.
            EnforceHelperTopmost();
            EnforceTopmostWindows();

            // when the selection is blocked, clicking should result in nothing
            if (!IsValidMouseButton(args.MouseButton))
            {
                return;
            }

            if (args.MouseButton == MouseButton.Left)
            {
                // Only a left press records a drag start, which MouseMoveInternal later uses to
                // enter Region or ElementResize mode.
                SetDragStartPosition(cursorPosition);
            }
        }
    }

    /// <summary>
    /// Point options are handled before the normal routing. After that come the overlays in
    /// priority order, and then the drawing area, which completes drags or applies clicks to
    /// highlights.
    /// </summary>
    private async Task MouseUpInternalAsync(object sender, MouseInputEventArgs args)
    {
        var cursorPosition = args.MousePosition;

        if (_selectionOptions.PointOptions.Enable)
        {
            if (IsInteractive && SelectionMode != SelectionMode.ElementResize)
            {
                if (GetOffsetPoint(cursorPosition) is { } offsetPoint)
                {
                    // In Hoverable mode a button of the screen window under the cursor is clicked
                    // through simulation first, and the offset point then gets no release.
                    if (MousePassthroughMode == SelectionMousePassthroughMode.Hoverable)
                    {
                        var screen = _screenRegistry.GetPerMonitorAwareScreen(cursorPosition.ToRectangleF());
                        if (TryExecuteButtonCommand(screen?.ViewModel.Window, cursorPosition))
                        {
                            args.Handled = true;
                            return;
                        }
                    }

                    offsetPoint.MouseUp(ToSelectionWindow(args));

                    // show prompt
                    var message = _selectionOptions.PointOptions.ConfirmQuestion;
                    // The confirmation is asked only while no earlier answer was yes and the point
                    // holds data. A no resets the point, so the next release asks again.
                    if (!_offsetPointAnswer && message != null && !offsetPoint.PointData.IsEmpty)
                    {
                        _offsetPointAnswer = await ShowQuestionAsync(message);
                        if (!_offsetPointAnswer)
                        {
                            offsetPoint.Reset();
                        }
                    }

                    return;
                }

                // A high-priority highlight target receives the click, and the normal routing
                // below is skipped.
                if (GetHighlightTarget() is { } t && t.GetInputPriority(cursorPosition) == InputPriority.High)
                {
                    t.MouseClick(cursorPosition);
                    return;
                }
            }
        }

        if (IsHighlightOptionsMouseEvent(cursorPosition))
        {
            HideHighlightAnchoring();
            if (MousePassthroughMode != SelectionMousePassthroughMode.None)
            {
                // As with hover, passthrough mode needs a simulated button press at control-local
                // coordinates instead of a real mouse up.
                _simulatedInputProvider.ExecuteButtonCommandByPoint(_highlightOptionsViewModel.Window, GetLocalPoint(_highlightOptionsArea, cursorPosition));
                args.Handled = true;
            }
            else
            {
                _highlightOptionsViewModel.MouseUp(args);
            }
        }
        else if (IsHelperMouseEvent(cursorPosition, false))
        {
            HideHighlightAnchoring();
            if (_helperWindowViewModel.IsSimulated)
            {
                _helperWindowViewModel.MouseUp(args);
            }

            if (IsRegionSelectionLive())
            {
                // This should be called after _helperWindowViewModel.MouseUp as ProcessRegionSelectionCompleted capture trigger _helperWindowPosition
                // and the position get changed on OnHelperWindowStateChanged event
                ResetRegionSelection();
            }
        }
        else if (IsActionPickerMouseEvent(cursorPosition))
        {
            _actionPickerControlViewModel.MouseUp(args);

            // if RegionInfo is not null it means the button was pressed and the action completed
            // Because we don't know the source of the action being executed (Keyboard or by button press) we decide to stop the inEvent on OnActionCompleted,
            // and use the args.Handled here only to stop the outEvents.
            if (args.Handled && _actionPickerControlViewModel.RegionInfo != null)
            {
                // Ends the region selection only when the action picker marked the release handled
                // and holds a RegionInfo.
                EndRegionSelection();
            }
        }
        else
        {
            _windowRegistry.OnMouseUp(args);
            if (args.Handled)
            {
                return;
            }

            EnforceHelperTopmost();
            EnforceTopmostWindows();

            // The toast is checked before the interactivity test, so its buttons work while the
            // manager is not interactive. The handler does not return here.
            if (_toastWindow != null && TryExecuteButtonCommand(_toastWindow, cursorPosition))
            {
                args.Handled = true;
            }

            if (!IsInteractive)
            {
                return;
            }

            // Notification buttons only work in interactive mode, and a hit ends processing.
            if (_notificationWindow != null && TryExecuteButtonCommand(_notificationWindow, cursorPosition))
            {
                args.Handled = true;
                return;
            }

            if (!IsValidMouseButton(args.MouseButton))
            {
                return;
            }

            if (args.MouseButton == MouseButton.Left &&
                (SelectionMode == SelectionMode.Region || SelectionMode == SelectionMode.ElementResize))
            {
                if (SelectionMode == SelectionMode.Region)
                {
                    // Without a RegionInfo from the action picker, the region release is processed
                    // and the drag start is cleared. With one, the region selection is ended and
                    // the code falls through to the common reset.
                    if (_actionPickerControlViewModel?.RegionInfo == null)
                    {
                        RegionSelectionMouseUp(args);
                        SetDragStartPosition(null);
                        return;
                    }

                    EndRegionSelection();
                }
                else if (SelectionMode == SelectionMode.ElementResize)
                {
                    ElementResizeMouseUp(cursorPosition);
                }

                SetDragStartPosition(null);
                // Both drag modes finish in Element mode with no stored start.
                SelectionMode = SelectionMode.Element;
                return;
            }

            if (args.Handled)
            {
                return;
            }

            // Only the first highlight at the position is considered.
            var highlight = _highlights.GetHighlightsByPosition(cursorPosition).FirstOrDefault();
            if (highlight is { PinType: not PinType.None })
            {
                if (highlight.PinType == PinType.Idle)
                {
                    IdleSelectionMouseUp(highlight);
                }
                else
                {
                    var hasCustomActions = highlight.MouseClick(cursorPosition);
                    // Auto-edit selects an active, unselected highlight only when its click
                    // reported no custom actions.
                    if (SelectionOptions.AutoShowEdit && !hasCustomActions && highlight.PinType == PinType.Active && !highlight.IsSelected)
                    {
                        SetSelected(highlight.Element);
                    }
                }

                args.Handled = true;
            }
            else
            {
                // A click off any pinned highlight clears the selection and is forwarded to
                // MouseClick subscribers.
                SetSelected(null);
                MouseClick?.Invoke(sender, args);
            }
        }
    }

    /// <summary>
    /// Toggles a highlight between Specified and SpecifiedCluster, and ignores every other
    /// rendering type. For example, a Scope shown as Specified switches its whole group to
    /// SpecifiedCluster.
    /// </summary>
    private void IdleSelectionMouseUp(IHighlightControlViewModel highlight)
    {
        if (highlight.RenderingType != ElementRenderingType.Specified &&
            highlight.RenderingType != ElementRenderingType.SpecifiedCluster)
        {
            return;
        }

        var renderingType = highlight.RenderingType == ElementRenderingType.Specified ?
            ElementRenderingType.SpecifiedCluster : ElementRenderingType.Specified;

        var highlights = this.GetHighlights(highlight.GroupId).ToArray();
        // A Root cannot go back to Specified while the Scope in its group is rendered as a
        // cluster.
        if (highlight.ElementType == ElementType.Root &&
            renderingType == ElementRenderingType.Specified &&
            highlights.FirstOrDefault(h => h.ElementType == ElementType.Scope)?.RenderingType == ElementRenderingType.SpecifiedCluster)
        {
            // ignore the highlight commute operation since it's not allowed by the business rule
            return;
        }

        if (highlight.ElementType == ElementType.Scope)
        {
            // change the rendering state of all highlights in the cluster
            highlights.ForEach(h => h.RenderingType = renderingType);
        }
        else
        {
            // change the rendering state of the root highlight only
            highlight.RenderingType = renderingType;
        }
    }

    private bool TryExecuteButtonCommand(IWindow window, Point point)
    {
        // Because && short-circuits, the simulated button command runs only when the point
        // converts to the window's client coordinates, and the result reports whether a command
        // ran.
        return TryConvertToClientCoordinates(window, point, out var localPoint) &&
               _simulatedInputProvider.ExecuteButtonCommandByPoint(window, localPoint);
    }

    #endregion
}
