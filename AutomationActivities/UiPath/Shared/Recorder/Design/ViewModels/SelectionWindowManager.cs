/*
 * Coordinates the full-screen selection windows, the helper and editor windows, the element
 * highlights and the message dialogs for one element-selection session. Show copies the selection
 * options into the helper view models, shows each selection window, positions and links the editor
 * under the helper on the first show, and then enforces topmost ordering. Hide, Pause, Resume, the
 * custom-element methods and the out-of-view checks change visibility and state while the session
 * is open. SetSelectionState is the single writer of _selectionState in this code, and it also
 * enables or disables every highlight. CloseAsync restores hidden and topmost windows, hides each
 * selection window, then disconnects and closes the remaining windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Activities.Design.Models;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Localization;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Services;
using UiPath.Shared.Recorder.Services.Contracts;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    internal partial class SelectionWindowManager : ISelectionWindowManager, ISelectionInteraction, IProgressCallback, ISelectionCallback, IShowMessageCallback, ISelectionHighlights
    {
        /// <summary>
        /// Static, so once the user ticks the check box in the out-of-view dialog, the warning
        /// stays suppressed for every instance of this class in the process.
        /// CheckOutOfViewElementsAsync sets it from the dialog result.
        /// </summary>
        private static bool s_doNotShowAgainElementOutOfView = false;
        /// <summary>
        /// Same rule as the flag above, but for custom highlights;
        /// CheckOutOfViewCustomElementsAsync sets it.
        /// </summary>
        private static bool s_doNotShowAgainCustomElementOutOfView = false;
        /// <summary>
        /// Read by IsInitializing, IsInteractive, IsClosing and GetSelectionState; in this code
        /// only SetSelectionState changes it after construction.
        /// </summary>
        private SelectionState _selectionState = SelectionState.Initializing;
        private const double MinimumRegionSize = 10.0;
        private bool _isMouseOnDrawingArea;
        private int _mouseWheelEventId;
        private bool _isInMouseWheelSequence;
        private Point? _dragStartPosition;
        private bool _isHelperWindowAreaCalculusRequired = true;
        private IntPtr _helperWindowHandle = IntPtr.Zero;
        private IntPtr _helperWindowGlowHandle = IntPtr.Zero;
        private IntPtr _editorWindowGlowHandle = IntPtr.Zero;
        private Point _helperWindowDragOffset;
        private Rectangle _helperWindowArea = Rectangle.Empty;
        private Rectangle _helperWindowTitleBarArea = Rectangle.Empty;
        private bool _isHighlightOptionsAreaCalculusRequired = true;
        private bool _isActionPickerAreaCalculusRequired = true;
        private Rectangle _highlightOptionsArea = Rectangle.Empty;
        private Rectangle _actionPickerArea = Rectangle.Empty;
        private bool _offsetPointAnswer;
        private bool _hideAllHighlightsCalled;
        private bool _isInProgressCallback;
        private bool _isUiHidden;
        private Dictionary<IntPtr, Point> _hiddenUIDict;
        private INotificationWindow? _toastWindow;
        private INotificationWindow? _notificationWindow;
        private INotificationInfo _notificationInfo;
        private ISelectionMessageBox? _messageBoxEx;
        private IntPtr[]? _messageBoxExWindowHandles;
        private IDescriptorElement? _currentProgressApplication;
        private static List<ISelectionWindowViewModel> s_selectionWindowViewModels;
        private static SelectionScreenInfo[] s_cachedScreenInfos;
        private readonly IWindowBuilder _windowBuilder;
        private readonly IElementScreenshotService _elementScreenshotService;
        private readonly IProcessService _processService;
        private readonly IDispatcherService _dispatcherService;
        private readonly IKeyboardService _keyboardService;
        private readonly ISimulatedInputProvider _simulatedInputProvider;
        private readonly ISystemParametersService _systemParametersService;
        private readonly ILinkedWindowsProvider _linkedWindowsProvider;
        private readonly ISelectionMessageBoxFactory _selectionMessageBoxFactory;
        private readonly IFeaturesService _featuresService;
        private readonly IDescriptorProviderDesigner _designer;
        private readonly IDescriptorLogger _logger;
        private readonly ISelectionInputProvider _selectionInputProvider;
        private readonly ISelectionActions _selectionActions;
        private readonly SelectionScreenInfo[] _screenInfos;
        private readonly IWindowRegistry _windowRegistry;
        private readonly IScreenRegistry _screenRegistry;
        private readonly ITransparencyHooksProvider _transparencyHooksProvider;
        /// <summary>
        /// SetSelectionState flips the Disabled bit on each entry, and Show checks whether any
        /// entry is selected before showing the editor. CloseAsync disconnects every entry before
        /// clearing the list.
        /// </summary>
        private readonly List<IHighlightControlViewModel> _highlights;
        private IHighlightControlViewModel _hoverHighlight;
        private bool _isHoverHighlightSuspended;
        private bool _isSelectionWindowsReused;
        private List<ISelectionWindowViewModel> _selectionWindowViewModels;
        private IHelperControlViewModel _helperControlViewModel;
        private IHelperWindowViewModel _helperWindowViewModel;
        private IElementEditorWindowViewModel _editorWindowViewModel;
        private ISelectionEditorViewModel _selectionEditorViewModel;
        private IActionPickerControlViewModel _actionPickerControlViewModel;
        private IActionPickerWindowViewModel _actionPickerWindowViewModel;
        private IHighlightOptionsViewModel _highlightOptionsViewModel;
        private ISelectionOptions _selectionOptions;
        private readonly IHighlightControlBuilder _highlightFactory;

        /// <summary>
        /// When false, Show clears Topmost on selection windows that have it set, and activates
        /// each selection window on the first show.
        /// </summary>
        public bool IsTopMostEnabled { get; }

        public ISelectionOptions SelectionOptions { get; set; }

        public event EventHandler SelectionStateChanged;
        public event EventHandler SelectionModeChanged;
        public event EventHandler SelectionMousePassthroughModeChanged;

        /// <summary>
        /// Setting the current value does nothing. Otherwise the mode is stored before the cursors
        /// and highlights are reset, so both use the new mode; SelectionModeChanged is raised last.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get => _selectionOptions.SelectionMode;
            set
            {
                if (_selectionOptions.SelectionMode == value)
                {
                    return;
                }

                // This compares against the old mode because the new value is not stored yet.
                // Switching from Region to another mode ends the region selection; switching into
                // Region does not.
                if (_selectionOptions.SelectionMode == SelectionMode.Region)
                {
                    EndRegionSelection();
                }

                _selectionOptions.SelectionMode = value;

                _selectionWindowViewModels.ForEach(vm => vm.UpdateCursor(value));
                ResetHighlightsState(ShouldPreserveSelectedHighlight());

                SelectionModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public SelectionMousePassthroughMode MousePassthroughMode
        {
            get => _selectionOptions.MousePassthroughMode;
            set
            {
                if (_selectionOptions.MousePassthroughMode == value)
                {
                    return;
                }

                // The value is stored before ResetHighlightsState and UpdateMousePassthroughMode
                // run, so both see the new mode.
                _selectionOptions.MousePassthroughMode = value;
                ResetHighlightsState(ShouldPreserveSelectedHighlight());
                UpdateMousePassthroughMode();

                SelectionMousePassthroughModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public SelectionMouseWheelMode MouseWheelMode { get => _selectionOptions.MouseWheelMode; }

        public AnchorMode AnchorMode { get; set; }

        /// <summary>
        /// The finally block runs EndProgressCallback even when toExecute throws or its task
        /// faults, so a failed operation cannot leave the manager in progress mode. The callback
        /// handed to the delegate is this manager.
        /// </summary>
        public async Task WithProgressCallback(IDescriptorElement application, Func<IProgressCallback, Task> toExecute)
        {
            try
            {
                StartProgressCallback(application);
                await toExecute(this);
            }
            finally
            {
                EndProgressCallback();
            }
        }

        /// <summary>
        /// Returns this manager only between StartProgressCallback and EndProgressCallback; at any
        /// other time the result is null.
        /// </summary>
        public IProgressCallback GetCurrentProgressCallback()
        {
            return IsInProgressCallback() ? this : null;
        }

        public void Show()
        {
            _helperControlViewModel.AllowEmptySelection = _selectionOptions.AllowEmptySelection;
            _highlightOptionsViewModel.SelectionOptions = _selectionOptions;
            _helperControlViewModel.SelectionOptions = _selectionOptions;
            // The first show is detected by the registry having no simulated windows yet. The
            // registration at the start of the loop below adds some, so later calls count as
            // repeat shows.
            var isFirstShow = !_windowRegistry.GetSimulatedWindows().Any();
            bool isAppProvided = _selectionOptions.Applications?.Any() == true;

            _selectionWindowViewModels.ForEach(vm =>
            {
                // Only reused selection windows on the first show get registered as ignored
                // simulated windows and have transparency enabled.
                if (_isSelectionWindowsReused && isFirstShow)
                {
                    _windowRegistry.RegisterWindowHandle(vm.Window, WindowBehaviours.IgnoredSimulated);

                    if (vm.Window.TryGetHandle(out var handle))
                    {
                        _transparencyHooksProvider.EnableTransparency(handle);
                    }

                    // The drawing surface is reset unless applications were given and the overlay
                    // is enabled. With no applications, it is reset regardless of the overlay
                    // setting.
                    if (!isAppProvided || !_selectionOptions.RenderOptions.EnableOverlay)
                    {
                        vm.ResetDrawingSurface();
                    }
                }

                // Falls back to the cross cursor when there is no designer or it returns no
                // cursor.
                vm.RegionSelectionCursor = _designer?.GetRegionSelectionCursor() ?? Cursors.Cross;

                if (!IsTopMostEnabled && vm.Window.Topmost)
                {
                    vm.Window.Topmost = false;
                }

                vm.IsRegionSelectionOverlayEnabled = _selectionOptions.RenderOptions.EnableRegionSelectionOverlay;
                vm.UpdateCursor(_selectionOptions.SelectionMode);
                vm.Window.Show();

                if (isFirstShow && !IsTopMostEnabled)
                {
                    vm.Window.Activate();
                }
            });

            // Brings back topmost windows that Hide put away through HideTopmostWindows.
            _windowRegistry.RestoreTopmostWindows();

            if (IsHelperRequired(_selectionOptions))
            {
                if (_helperWindowViewModel?.Window is not null)
                {
                    // The helper is moved out of the way of the selection only on the first show,
                    // and only when target applications were supplied.
                    if (isFirstShow && isAppProvided)
                    {
                        EnsureHelperDoesNotHideSelection();
                    }

                    _helperWindowViewModel.Window.Show();

                    // The editor stays up when AutoShowEdit is on and the options already hold
                    // elements.
                    var keepEditorVisible = _selectionOptions.AutoShowEdit && !_selectionOptions.Elements.IsNullOrEmpty();

                    if (isFirstShow)
                    {
                        if (_editorWindowViewModel?.Window != null)
                        {
                            // The editor is aligned to the helper's left edge and placed directly
                            // below it. For example, a helper with Top 100 and Height 200 puts the
                            // editor at Top 300. The editor is shown and linked, then hidden again
                            // when it is not needed.
                            _editorWindowViewModel.Window.Left = _helperWindowViewModel.Window.Left;
                            _editorWindowViewModel.Window.Top = _helperWindowViewModel.Window.Top + _helperWindowViewModel.Window.Height;
                            _editorWindowViewModel.Window.Show();
                            _linkedWindowsProvider.Link(_helperWindowViewModel.Window, _editorWindowViewModel.Window);

                            if (!keepEditorVisible)
                            {
                                _editorWindowViewModel.Window.Hide();
                            }
                        }
                    }

                    // On every show, not only the first, the editor reappears if any highlight is
                    // selected or the editor must stay visible.
                    if (_highlights.Any(h => h.IsSelected) || keepEditorVisible)
                    {
                        _editorWindowViewModel?.Window.Show();
                    }
                }
            }

            // Pass-through mode is applied first. Topmost is then enforced for the selection
            // windows, then the helper, then the other topmost windows.
            UpdateMousePassthroughMode();
            EnforceSelectionWindowsTopmost();
            EnforceHelperTopmost();
            EnforceTopmostWindows();
            // The notifier starts with the handle of the first non-null selection window. It is
            // skipped when the input provider is not an ITopMostWindowNotifier or when no handle
            // can be obtained.
            if (_selectionOptions.IsTopMostEnabled)
            {
                if (_selectionInputProvider is ITopMostWindowNotifier topMostStarter &&
                    _selectionWindowViewModels.Where(w => w is not null)
                                              .Select(s => s.Window)
                                              .FirstOrDefault() is { } visibleWindow &&
                    visibleWindow.TryGetHandle(out var hSelectionWindow))
                {
                    topMostStarter.Start(hSelectionWindow);
                }
            }
        }

        /// <summary>
        /// The selection windows are always hidden; the helper and editor are hidden only when the
        /// options ask for it.
        /// </summary>
        public void Hide(IPauseOptions options)
        {
            HideSelectionWindows();

            if (options.HideSelectionHelper)
            {
                _helperWindowViewModel?.Window.Hide();
            }

            if (options.HideSelectionEditor)
            {
                _editorWindowViewModel?.Window.Hide();
            }

            // These windows come back through RestoreTopmostWindows in Show or CloseAsync.
            _windowRegistry.HideTopmostWindows();
            SetHighlightsFade(false);
        }

        public void Pause()
        {
            // Busy marks every highlight as Disabled and makes the offset points non-interactive.
            // Passing null clears the current hover highlight.
            SetSelectionState(SelectionState.Busy);
            ProcessHoverHighlight(null);
        }

        public void Resume()
        {
            // Live removes the Disabled bit from every highlight and replays a mouse move so hover
            // state is refreshed.
            SetSelectionState(SelectionState.Live);
        }

        public void ShowElements()
        {
            RestoreHighlights((IDescriptorElement)null);
        }

        public void HideElements()
        {
            HideHighlights(true, (IDescriptorElement)null);
        }

        public async Task ShowCustomElementsAsync(IEnumerable<IDescriptorElement> elements, bool showFirstAsTarget = false)
        {
            // Null input returns before the state changes; an empty sequence still pauses and runs
            // the out-of-view check.
            if (elements is null)
            {
                return;
            }

            SetSelectionState(SelectionState.Paused);
            int numberOfAddedHighlights = 0;

            foreach (IDescriptorElement element in elements)
            {
                CustomElementInfo customElementInfo = new(element);

                // The flag is cleared once used, so only the first element gets the target colour,
                // even after the counter is reset at 100.
                if (showFirstAsTarget && numberOfAddedHighlights == 0)
                {
                    customElementInfo.Color = SelectionElementColors.Target;
                    showFirstAsTarget = false;
                }

                ICustomHighlightViewModel customHighlightViewModel
                    = _highlightFactory.CreateCustomHighlight(customElementInfo);

                Add(customHighlightViewModel);

                // The dispatcher is pumped once per 100 additions and the counter restarts. For
                // 250 elements, it is pumped after the 100th and the 200th.
                if (++numberOfAddedHighlights == 100)
                {
                    // Updating a lot of elements can make the UI freeze, hence the forced pump.
                    _dispatcherService.DoEvents();
                    numberOfAddedHighlights = 0;
                }
            }

            // Runs after all highlights are added, so every new one is included in the check.
            await CheckOutOfViewCustomElementsAsync();
        }

        public void HideCustomElements(IEnumerable<IDescriptorElement> elements)
        {
            if (elements is null)
            {
                return;
            }

            foreach (IDescriptorElement element in elements)
            {
                // Each element is removed from every selection window, because any of them may
                // hold a highlight for it.
                _selectionWindowViewModels.ForEach(vm => vm.Remove(element));
            }

            // The state returns to Live, whereas ShowCustomElementsAsync left it Paused.
            SetSelectionState(SelectionState.Live);
        }

        public void DisableAllCustomElements()
        {
            DisableHighlights((s, h) => h is CustomHighlightViewModel);
        }

        public void EnableAllCustomElements()
        {
            EnableHighlights((s, h) => h is CustomHighlightViewModel);
        }

        public void RemoveCustomElements(Func<IDescriptorElement, bool> predicate)
        {
            _selectionWindowViewModels.ForEach(vm =>
            {
                IEnumerable<IHighlightBaseViewModel> customHighlights = vm.AllHighlights
                    .Where(h => h.Type == HighlightType.Custom && predicate(h.Element));

                // ToArray snapshots the matches first, because removing from AllHighlights while
                // the lazy query still enumerates it would change the collection under the
                // enumerator.
                foreach (IHighlightBaseViewModel highlight in customHighlights.ToArray())
                {
                    vm.Remove(highlight);
                }
            });
        }

        public async Task CheckOutOfViewElementsAsync()
        {
            if (s_doNotShowAgainElementOutOfView)
            {
                return;
            }

            // Collects target and anchor highlights whose absolute region does not intersect the
            // per-monitor-aware bounds of the screen they belong to.
            var elements = _screenInfos.SelectMany(s => s.ViewModel.AllHighlights.OfType<IHighlightControlViewModel>()
                .Where(h => (h.IsTarget || h.IsAnchor) && !s.PerMonitorAwareBounds.IntersectsWith(h.AbsoluteRegion)))
                .ToArray();

            if (elements.Length == 0)
            {
                return;
            }

            var settings = CreateDoNotShowAgainMessageSettings(string.Empty);

            // When both kinds are out of view, the target message wins over the anchor message.
            if (elements.Any(e => e.ElementType == Enums.ElementType.Target))
            {
                settings.Message = RecorderStrings.TargetElementOutOfView;
            }
            else if (elements.Any(e => e.ElementType == Enums.ElementType.Anchor))
            {
                settings.Message = RecorderStrings.AnchorElementOutOfView;
            }

            await ShowMessageAsync(settings);
            // The check box value from the dialog decides whether later checks return early.
            s_doNotShowAgainElementOutOfView = settings.CheckOptions.Value;
        }

        public async Task CheckOutOfViewCustomElementsAsync()
        {
            if (s_doNotShowAgainCustomElementOutOfView)
            {
                return;
            }

            // Only visible custom highlights count; hidden ones outside the screen produce no
            // warning.
            var customHighlights = _screenInfos.SelectMany(s => s.ViewModel.AllHighlights.OfType<ICustomHighlightViewModel>()
                .Where(h => h.IsVisible && !s.PerMonitorAwareBounds.IntersectsWith(h.AbsoluteRegion)))
                .ToArray();

            if (customHighlights.Length == 0)
            {
                return;
            }

            var settings = CreateDoNotShowAgainMessageSettings(RecorderStrings.CustomElementsOutOfView);

            await ShowMessageAsync(settings);
            s_doNotShowAgainCustomElementOutOfView = settings.CheckOptions.Value;
        }

        public Task ShowMessageBoxAsync(string message, MessageLevel messageLevel)
        {
            // A single OK button; the remaining optional arguments are left null.
            return ShowMessageInternalAsync(message, messageLevel, MessageBoxButton.OK, null, null, null);
        }

        public void SetSelectionState(SelectionState state)
        {
            // Only Busy is read-only. Paused, Live and every other state clear the Disabled bit.
            bool isReadOnly = state == SelectionState.Busy;

            _highlights.ForEach(h =>
            {
                if (isReadOnly)
                {
                    // Bitwise OR and AND-NOT change only the Disabled bit and keep any other flags
                    // in ElementState.
                    h.ElementState |= Enums.ElementState.Disabled;
                    return;
                }

                h.ElementState &= ~Enums.ElementState.Disabled;
            });

            // The state is stored before the offset points read IsInteractive, because
            // IsInteractive is derived from it. Offset points are interactive only in Live.
            _selectionState = state;
            _selectionWindowViewModels.ForEach(s => s.OffsetPoint.IsInteractive = IsInteractive);
            SelectionStateChanged?.Invoke(this, EventArgs.Empty);

            if (state == SelectionState.Live)
            {
                // A synthetic move with no buttons pressed is converted to per-monitor-aware
                // coordinates and fed through the normal mouse-move path, so hover highlighting
                // updates without real input.
                MouseMoveInternal(this, ToPerMonitorAware(new MouseMoveEventArgs(Point.Empty, Enums.MouseButtons.None)));
            }
        }

        public SelectionState GetSelectionState()
        {
            return _selectionState;
        }

        public async Task CloseAsync()
        {
            // Windows put away by Hide are restored before the selection windows go away.
            _windowRegistry.RestoreTopmostWindows();
            RestoreApplications();

            if (_selectionInputProvider is ITopMostWindowNotifier topMostNotifier)
            {
                topMostNotifier.Stop();
            }

            _selectionWindowViewModels.ForEach(vm => vm.Reset());

            // Give the UI time to update, especially if
            // HideElements/ShowElements were called before.
            await Task.Delay(30);
            await Task.Yield();

            foreach (ISelectionWindowViewModel selectionWindowViewModel in _selectionWindowViewModels)
            {
                // The handle is used only in the log lines, so a failed lookup does not stop the
                // close.
                selectionWindowViewModel.Window.TryGetHandle(out var windowHandle);
                _logger?.Log($"SelectionWindowManager.CloseAsync ::: DisconnectFromWindow on [{selectionWindowViewModel.WindowTitle}][{windowHandle}]");
                DisconnectFromWindow(selectionWindowViewModel.Window);
                _logger?.Log($"SelectionWindowManager.CloseAsync ::: Call Window.Hide on [{selectionWindowViewModel.WindowTitle}][{windowHandle}]");
                selectionWindowViewModel.Window.Hide();
                // Yielding after each window gives the dispatcher a turn between hides.
                await Task.Yield(); // Helps remove the screen captures
            }

            // Transparency hooks are removed only after every selection window has been hidden.
            _transparencyHooksProvider.RemoveTransparencyHooks();
            // Each highlight is disconnected before the list is cleared, so no handler remains
            // attached to a highlight the manager no longer tracks.
            _highlights.ForEach(Disconnect);
            _highlights.Clear();
            Disconnect(_editorWindowViewModel);
            _selectionEditorViewModel?.Unload();
            _helperWindowViewModel?.Window.Close();
            _editorWindowViewModel?.Window.Close();
            _highlightOptionsViewModel?.Window.Close();
            _actionPickerWindowViewModel?.Window.Close();
            _windowRegistry.Close();
            // Unsubscribing stops registry updates from reaching this closed manager.
            _windowRegistry.SimulatedWindowsUpdated -= WindowRegistrySimulatedWindowsUpdated;
            CloseNotificationWindow(_toastWindow);
            CloseNotificationWindow(_notificationWindow);
        }

        /// <summary>
        /// The check box is always enabled. An isWarning of false switches the icon from Warning to
        /// Error.
        /// </summary>
        private static MessageSettings CreateDoNotShowAgainMessageSettings(string message, bool isWarning = true)
        {
            return new MessageSettings
            {
                Message = message,
                Icon = isWarning ? MessageBoxImage.Warning : MessageBoxImage.Error,
                CheckOptions =
                {
                    Enable = true,
                    Text = RecorderStrings.DoNotShowAgain,
                    Tooltip = RecorderStrings.DoNotShowAgainDescription
                },
            };
        }

        public event EventHandler<KeyboardInputEventArgs> KeyDown;
        public event EventHandler<KeyboardInputEventArgs> KeyUp;
        public event EventHandler<HighlightResizingEventArgs> HighlightResizing;
        public event EventHandler<HighlightResizingEventArgs> HighlightResized;

        /// <summary>
        /// These three flags read _selectionState directly, so they change only through
        /// SetSelectionState.
        /// </summary>
        public bool IsInitializing => _selectionState == SelectionState.Initializing;
        public bool IsInteractive => _selectionState == SelectionState.Live;
        public bool IsClosing => _selectionState == SelectionState.Closing;
    }
}
