using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Activities.Design.Models;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.WindowsApi;
using ModifierKeys = UiPath.Shared.Recorder.Enums.ModifierKeys;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// The manager's construction and the members that it serves to the selection: one selection
    /// window over each screen, the helper, editor, highlight options and action picker windows,
    /// the highlights of the selected elements, and the messages shown while selecting.
    /// </summary>
    internal partial class SelectionWindowManager
    {
        /// <summary>A region drag shorter than this, in pixels, is a click.</summary>
        private const int MinimumDragDistance = 4;

        private readonly List<IDescriptorElement> _applications = new List<IDescriptorElement>();
        private readonly List<IWindowConfiguration> _shownWindows = new List<IWindowConfiguration>();
        private IHighlightControlViewModel _resizingHighlight;
        private RectangleF _resizingStartRegion;

        public SelectionWindowManager(
            IDescriptorProviderDesigner descriptorProvider,
            IFeaturesService featuresService,
            ISelectionInputProvider selectionProvider,
            ISelectionActions selectionActions,
            IDispatcherService dispatcherService,
            IWindowBuilder windowBuilder,
            IElementScreenshotService elementScreenshotService,
            IProcessService processService,
            IWindowRegistry windowRegistry,
            IScreenRegistry screenRegistry,
            ITransparencyHooksProvider transparencyHooksProvider,
            IKeyboardService keyboardService,
            ISimulatedInputProvider simulatedInputProvider,
            ISystemParametersService systemParametersService,
            ILinkedWindowsProvider linkedWindowsProvider,
            ISelectionMessageBoxFactory selectionMessageBoxFactory)
        {
            _designer = descriptorProvider;
            // Null when the provider does not implement IDescriptorLogger.
            _logger = descriptorProvider as IDescriptorLogger;
            _featuresService = featuresService;
            _selectionInputProvider = selectionProvider;
            _selectionActions = selectionActions;
            _dispatcherService = dispatcherService;
            _windowBuilder = windowBuilder;
            _elementScreenshotService = elementScreenshotService;
            _processService = processService;
            _windowRegistry = windowRegistry;
            _screenRegistry = screenRegistry;
            _transparencyHooksProvider = transparencyHooksProvider;
            _keyboardService = keyboardService;
            _simulatedInputProvider = simulatedInputProvider;
            _systemParametersService = systemParametersService;
            _linkedWindowsProvider = linkedWindowsProvider;
            _selectionMessageBoxFactory = selectionMessageBoxFactory;
            _highlightFactory = new HighlightControlBuilder();
            _highlights = new List<IHighlightControlViewModel>();
            _selectionOptions = selectionActions.GetSelectionOptions();
            SelectionOptions = _selectionOptions;
            IsTopMostEnabled = _selectionOptions.IsTopMostEnabled;

            // The screens must be read before the windows are created, since
            // CreateSelectionWindows indexes them, and the registry is initialized only after the
            // windows exist.
            _screenInfos = _screenRegistry.GetScreens();
            CreateSelectionWindows();
            CreateHelperWindows();

            _windowRegistry.Initialize(_screenInfos, UpdateWindowPosition, CenterToApplication);
            _windowRegistry.SimulatedWindowsUpdated += WindowRegistrySimulatedWindowsUpdated;
            // Without an input provider, no mouse or keyboard handler is attached.
            if (_selectionInputProvider != null)
            {
                _selectionInputProvider.PreviewMouseWheel += SelectionProviderPreviewMouseWheel;
                _selectionInputProvider.MouseWheel += SelectionProviderMouseWheel;
                _selectionInputProvider.MouseMove += SelectionProviderMouseMove;
                _selectionInputProvider.MouseDown += SelectionProviderMouseDown;
                _selectionInputProvider.MouseUp += SelectionProviderMouseUp;
                _selectionInputProvider.KeyDown += SelectionProviderKeyDown;
                _selectionInputProvider.KeyUp += SelectionProviderKeyUp;
            }
        }

        #region Events

        public event EventHandler<MouseMoveEventArgs> MouseMove;
        public event EventHandler<MouseInputEventArgs> MouseClick;
        public event EventHandler<ProcessMouseWheelEventArgs> MouseWheel;
        public event EventHandler<IRegionInfo> RegionSelected;
        public event EventHandler<RegionSelectionChangedEventArgs> RegionSelectionChanged;
        public event HighlightControlEventHandler HighlightSelectedChanged;
        public event HighlightControlEventHandler HighlightDeleted;
        public event HighlightControlEventHandler HighlightRenderingTypeChanged;
        public event EventHandler DeniedWindowHandlesUpdated;

        #endregion Events

        #region Windows

        public IEnumerable<IHighlightControlViewModel> HighlightControls => _highlights;

        public bool IsUIHidden => _isUiHidden;

        public void RegisterWindow(IntPtr windowHandle, WindowBehaviours behaviours)
        {
            _windowRegistry.RegisterWindow(windowHandle, behaviours);
        }

        public void RegisterWindow(IWindow window, WindowBehaviours behaviours)
        {
            _windowRegistry.RegisterWindow(window, behaviours);
        }

        /// <summary>Shows a window of the descriptor beside the selection, placed as its configuration says.</summary>
        public void ShowWindow(IWindowConfiguration windowConfiguration)
        {
            _windowRegistry.RegisterWindow(windowConfiguration);
            // The same configuration may be shown again; it is kept in the list once, while
            // registration and positioning run each time.
            if (!_shownWindows.Contains(windowConfiguration))
            {
                _shownWindows.Add(windowConfiguration);
            }

            if (windowConfiguration.GetRelativeViewModel() is { } relative && windowConfiguration.RelativeElement is { } element)
            {
                relative.RelativeHighlight = GetHighlight(element);
            }

            windowConfiguration.WindowViewModel.Show();
            // Positioning follows Show and the relative highlight assignment, then the topmost
            // order is reasserted so the new window does not fall behind.
            _windowRegistry.UpdateWindowPosition(windowConfiguration);
            EnforceTopmostWindows();
        }

        public void HideWindow(IWindowConfiguration windowConfiguration)
        {
            _shownWindows.Remove(windowConfiguration);
            _windowRegistry.HideWindow(windowConfiguration);
        }

        public void HideActionPicker()
        {
            _actionPickerControlViewModel?.Hide();
        }

        public ITimerWindowViewModel ShowTimerWindow(TimeSpan timeout, string message)
        {
            // Falls back to the first screen when the cursor is on no known screen; null when
            // there are no screens.
            var screen = _screenRegistry.GetPerMonitorAwareScreen(GetCursorPosition().ToRectangleF()) ?? _screenInfos.FirstOrDefault();
            var timer = _windowBuilder.CreateTimerWindow(timeout, message, screen);
            _windowRegistry.RegisterWindowHandle(timer.Window, WindowBehaviours.IgnoredTopmost);
            timer.Open();
            return timer;
        }

        /// <summary>Makes sure that the helper does not cover the selected elements, moving it beside the application.</summary>
        public void EnsureHelperDoesNotHideSelection()
        {
            // Nothing is moved while there is no helper window or it has no handle yet.
            if (_helperWindowViewModel?.Window is not { } window || !window.TryGetHandle(out var handle))
            {
                return;
            }

            UpdateWindowPosition(handle);
        }

        public void Reset()
        {
            ResetRegionSelection(true);
            ResetHighlightsState();
            SetDragStartPosition(null);
            SelectionMode = SelectionMode.Element;
        }

        public ModifierKeys GetKeyboardModifiers() => _keyboardService.GetKeyboardModifiers();

        #endregion Windows

        #region Applications

        public bool AddApplicationRegion(IDescriptorElement application, bool snapWindows = true)
        {
            // A null or already added application changes neither regions nor snapped window
            // positions.
            if (application == null || _applications.Contains(application))
            {
                return false;
            }

            _applications.Add(application);
            UpdateApplicationRegion(application);
            // Snapping needs both the argument and the option.
            if (snapWindows && _selectionOptions.SnapWindows)
            {
                _windowRegistry.UpdateSnapWindowsPositions();
            }

            return true;
        }

        public bool RemoveApplicationRegion(IDescriptorElement application)
        {
            if (!_applications.Remove(application))
            {
                return false;
            }

            foreach (var screen in _screenInfos.Where(s => s.Application == application))
            {
                // Screens that showed the removed application fall back to the last remaining one
                // that overlaps them, which is the most recently added, since applications are
                // appended; null when none overlaps.
                screen.Application = _applications.LastOrDefault(a => screen.PerMonitorAwareBounds.IntersectsWith(a.Region));
                screen.ViewModel.DrawingArea = DrawingAreaOf(screen);
            }

            return true;
        }

        /// <summary>The screens that show the application draw it as the area that the selection happens in.</summary>
        public bool UpdateApplicationRegion(IDescriptorElement application)
        {
            if (!_applications.Contains(application))
            {
                return false;
            }

            // Every overlapping screen switches to this application, so the latest update takes
            // over screens shared with others.
            foreach (var screen in _screenInfos.Where(s => s.PerMonitorAwareBounds.IntersectsWith(application.Region)))
            {
                screen.Application = application;
                screen.ViewModel.DrawingArea = DrawingAreaOf(screen);
                if (_selectionOptions.RenderOptions.EnableOverlay)
                {
                    screen.ViewModel.ShowDrawingSurface();
                }
            }

            return true;
        }

        public void HideApplications()
        {
            _selectionWindowViewModels.ForEach(vm => vm.HideDrawingSurface());
        }

        public void RestoreApplications()
        {
            _selectionWindowViewModels.ForEach(vm =>
            {
                // Only surfaces that have a drawing area come back, and only while the overlay is
                // enabled.
                if (_selectionOptions.RenderOptions.EnableOverlay && vm.DrawingArea != null)
                {
                    vm.ShowDrawingSurface();
                }
            });
        }

        /// <summary>
        /// A copy, so callers cannot change the list and can enumerate while applications are added
        /// or removed.
        /// </summary>
        public IEnumerable<IDescriptorElement> GetApplications() => _applications.ToList();

        public Task SetApplication(IDescriptorElement application)
        {
            AddApplicationRegion(application);
            return Task.CompletedTask;
        }

        #endregion Applications

        #region Highlights

        /// <summary>Adds a highlight to the selection window of the screen that it is on.</summary>
        public void Add(IHighlightBaseViewModel viewModel)
        {
            var screen = _screenRegistry.GetPerMonitorAwareScreen(viewModel.AbsoluteRegion) ?? _screenInfos.FirstOrDefault();
            if (screen?.ViewModel == null)
            {
                return;
            }

            // ScreenRegion keeps the absolute coordinates and Region gets those of the selection
            // window of the chosen screen.
            viewModel.ScreenRegion = viewModel.AbsoluteRegion;
            viewModel.Region = ToWindowRegion(screen, viewModel.AbsoluteRegion);
            screen.ViewModel.Add(viewModel);
            // Only control highlights are tracked and connected, and each only once, however often
            // it is added.
            if (viewModel is IHighlightControlViewModel highlight && !_highlights.Contains(highlight))
            {
                _highlights.Add(highlight);
                ConnectTo(highlight);
            }
        }

        public bool Remove(IHighlightBaseViewModel viewModel)
        {
            var removed = false;
            // The highlight may sit on any screen, so every selection window is asked. The
            // non-short-circuit |= makes sure each window's Remove runs even after one has
            // returned true.
            _selectionWindowViewModels.ForEach(vm => removed |= vm.Remove(viewModel));
            if (viewModel is IHighlightControlViewModel highlight && _highlights.Remove(highlight))
            {
                Disconnect(highlight);
                // The hover reference is dropped so that ProcessHoverHighlight does not try to
                // remove it again.
                if (_hoverHighlight == highlight)
                {
                    _hoverHighlight = null;
                }

                removed = true;
            }

            return removed;
        }

        public int Remove(IEnumerable<IDescriptorElement> elements)
        {
            var set = new HashSet<IDescriptorElement>(elements ?? Enumerable.Empty<IDescriptorElement>());
            // The list is copied before removing, because Remove takes each highlight out of
            // _highlights while it is being walked. The count is of highlights actually removed. A
            // null sequence removes nothing, and duplicate elements count once.
            return _highlights.Where(h => set.Contains(h.Element)).ToList().Count(Remove);
        }

        /// <summary>The highlight whose region and the given one overlap by the factor of both.</summary>
        public IHighlightControlViewModel GetHighlight(RectangleF region, double overlapFactor = 0.8)
        {
            // A match must cover the factor of both areas, so a small region inside a large
            // highlight, or the reverse, does not match. With 0.8, a 100x100 highlight and a
            // 100x90 region that overlap by 9000 match, since 9000 is at least 8000 and 7200; a
            // 100x50 region inside it overlaps by 5000, under 8000, and does not. The first
            // highlight that passes wins, and a zero overlap never matches.
            return _highlights.FirstOrDefault(h =>
            {
                var overlap = h.AbsoluteRegion.IntersectionArea(region);
                return overlap > 0 && overlap >= overlapFactor * h.AbsoluteRegion.Area() && overlap >= overlapFactor * region.Area();
            });
        }

        public IHighlightControlViewModel GetHighlight(IDescriptorElement element)
        {
            // Compares references, since == on an interface type is reference equality.
            return element == null ? null : _highlights.FirstOrDefault(h => h.Element == element);
        }

        /// <summary>Selects the element's highlight, and no other; null unselects all. The editor shows the selected one.</summary>
        public bool SetSelected(IDescriptorElement descriptorElement)
        {
            var selected = GetHighlight(descriptorElement);
            // Other highlights are unselected even when the element has none, so a null element
            // clears every selection.
            foreach (var highlight in _highlights.Where(h => h != selected && h.IsSelected).ToList())
            {
                highlight.IsSelected = false;
            }

            if (selected == null)
            {
                return false;
            }

            selected.IsSelected = true;
            // The editor is shown only when it is hidden and the UI has not been hidden by HideUI.
            if (_editorWindowViewModel?.Window is { } editor && !editor.IsVisible && !_isUiHidden)
            {
                editor.Show();
            }

            return true;
        }

        public void HideHighlights()
        {
            HideHighlights(false, null);
        }

        public void RestoreHighlights()
        {
            RestoreHighlights((IDescriptorElement)null);
        }

        /// <summary>Shows the hover highlight of the element under the mouse; null clears it.</summary>
        public void ProcessHoverHighlight(IHighlightControlViewModel viewModel)
        {
            // While suspended, a new hover highlight is ignored, but clearing is still allowed.
            if (_isHoverHighlightSuspended && viewModel != null)
            {
                return;
            }

            // A different earlier hover highlight is removed before the new one is added.
            if (_hoverHighlight != null && _hoverHighlight != viewModel)
            {
                Remove(_hoverHighlight);
                _hoverHighlight = null;
            }

            if (viewModel != null && _hoverHighlight != viewModel)
            {
                _hoverHighlight = viewModel;
                Add(viewModel);
                SetHoveredHighlightsFade(true);
            }
            else if (viewModel == null)
            {
                // Clearing unfades the custom highlights on every screen.
                _screenInfos.ForEach(s => s.ViewModel.AllHighlights.OfType<ICustomHighlightViewModel>().ForEach(h => h.IsFaded = false));
            }
        }

        public void SuspendHoverHighlight()
        {
            ProcessHoverHighlight(null);
            _isHoverHighlightSuspended = true;
        }

        public void ResumeHoverHighlight()
        {
            _isHoverHighlightSuspended = false;
        }

        /// <summary>Starts adding an anchor to the selected target.</summary>
        public void AddAnchor()
        {
            if (!CanAddAnchor())
            {
                return;
            }

            AnchorMode = AnchorMode.Add;
            SelectionMode = SelectionMode.Element;
        }

        public Task<string> GetSelectionSnapshot(IDescriptorElement application)
        {
            // The snapshot covers the highlights included in it or actively pinned; with none, the
            // application's region, or an empty rectangle when the application is null.
            var areas = _highlights.Where(h => h.IsIncludedInSnapshot || h.PinType == PinType.Active).Select(h => h.AbsoluteRegion).ToList();
            return Task.FromResult(_elementScreenshotService.GetScreenshotBase64(application, areas.Count > 0 ? areas : new List<RectangleF> { application?.Region ?? RectangleF.Empty }));
        }

        public Task<string> GetSelectionSnapshot()
        {
            return GetSelectionSnapshot(_applications.FirstOrDefault());
        }

        #endregion Highlights

        #region Progress

        public void StartProgressCallback(IDescriptorElement application)
        {
            _isInProgressCallback = true;
            _currentProgressApplication = application;
            SetSelectionState(SelectionState.Busy);
        }

        public void EndProgressCallback()
        {
            _isInProgressCallback = false;
            _currentProgressApplication = null;
            // The state is not set back to Live while the manager is closing.
            if (!IsClosing)
            {
                SetSelectionState(SelectionState.Live);
            }
        }

        public Task<bool> IsInViewAsync(IDescriptorElement element)
        {
            // An element is in view when it overlaps any screen; a null element never is.
            return Task.FromResult(element != null && _screenInfos.Any(s => s.PerMonitorAwareBounds.IntersectsWith(element.Region)));
        }

        /// <summary>The windows that the descriptor must leave out: ours, and the ones that get simulated input.</summary>
        public IDescriptorCommandParameters GetCommandParameters()
        {
            return new DescriptorCommandParameters(_windowRegistry.GetSimulatedWindows(), _windowRegistry.GetIgnoredWindows());
        }

        /// <summary>Moves every window of the selection out of the way, so that the screen shows the applications alone.</summary>
        public Task HideUI()
        {
            // A second call returns here, so the saved positions are not replaced by the already
            // moved ones and RestoreUI can still put the windows back.
            if (_isUiHidden)
            {
                return Task.CompletedTask;
            }

            _isUiHidden = true;
            _hiddenUIDict = new Dictionary<IntPtr, Point>();
            foreach (var handle in _windowRegistry.GetTopmostWindows().Concat(SelectionWindowHandles()))
            {
                // Only windows that were actually moved are recorded, so RestoreUI repositions
                // those alone.
                if (_windowRegistry.HideWindowIfRequired(handle, _ => true) is { } location)
                {
                    _hiddenUIDict[handle] = location;
                }
            }

            return Task.CompletedTask;
        }

        public Task RestoreUI()
        {
            if (!_isUiHidden)
            {
                return Task.CompletedTask;
            }

            // Positions saved by HideUI are applied back before the map is dropped.
            foreach (var hidden in _hiddenUIDict ?? new Dictionary<IntPtr, Point>())
            {
                _windowRegistry.SetPerMonitorWindowPos(hidden.Key, hidden.Value);
            }

            _hiddenUIDict = null;
            _isUiHidden = false;
            // Moved windows can lose their stacking order, so the topmost order is reasserted
            // after all of them are back.
            EnforceTopmostWindows();
            return Task.CompletedTask;
        }

        public Task HideSelectionUI()
        {
            HideSelectionWindows();
            return Task.CompletedTask;
        }

        public Task RestoreSelectionUI()
        {
            _selectionWindowViewModels.ForEach(vm => vm.Window.Show());
            EnforceSelectionWindowsTopmost();
            return Task.CompletedTask;
        }

        #endregion Progress

        #region Messages

        public void ShowToast(string message)
        {
            ShowSimpleToast(message);
        }

        public void ShowSimpleToast(string message)
        {
            // Only one toast exists at a time: the earlier one is closed first. Its Cancel handler
            // closes the window but leaves the field set.
            CloseNotificationWindow(_toastWindow);
            _toastWindow = _windowBuilder.CreateNotificationWindow(new NotificationInfo(message));
            _windowRegistry.RegisterWindowHandle(_toastWindow, WindowBehaviours.IgnoredSimulatedTopmost);
            _toastWindow.Cancel += (s, e) => CloseNotificationWindow(s as INotificationWindow);
            _toastWindow.ShowAsync(0, CancellationToken.None).DoNotAwait();
        }

        public Task HideToastAsync() => CloseToastAsync();

        public Task CloseToastAsync()
        {
            CloseNotificationWindow(_toastWindow);
            _toastWindow = null;
            return Task.CompletedTask;
        }

        public Task ShowNotificationAsync(string message, CancellationToken token)
        {
            return ShowNotificationAsync(new NotificationInfo(message), token);
        }

        /// <summary>Shows the notification until its time runs out, it is closed or the token is canceled.</summary>
        public async Task ShowNotificationAsync(INotificationInfo info, CancellationToken token)
        {
            CloseNotificationWindow(_notificationWindow);
            _notificationInfo = info;
            var window = _notificationWindow = _windowBuilder.CreateNotificationWindow(info);
            _windowRegistry.RegisterWindowHandle(window, WindowBehaviours.IgnoredSimulatedTopmost);
            window.Cancel += (s, e) => CloseNotificationWindow(window);
            try
            {
                await window.ShowAsync(info.Timeout, token);
            }
            finally
            {
                // A newer notification may have replaced this one while it was awaited; only the
                // still current window is closed here. A persistent notification stays open until
                // CloseNotification is called.
                if (!info.IsPersistent && _notificationWindow == window)
                {
                    CloseNotificationWindow(window);
                    _notificationWindow = null;
                }
            }
        }

        public void CloseNotification(bool persistentOnly = false)
        {
            // With persistentOnly, a current notification that is not persistent is left open.
            if (_notificationWindow != null && (!persistentOnly || _notificationInfo?.IsPersistent == true))
            {
                CloseNotificationWindow(_notificationWindow);
                _notificationWindow = null;
            }
        }

        public Task ShowMessageAsync(string message, MessageLevel level = MessageLevel.Warning)
        {
            return ShowMessageInternalAsync(message, level, MessageBoxButton.OK, null, null, null);
        }

        public Task<MessageBoxResult> ShowMessageAsync(string message, MessageBoxButton buttons, string[] labels, string title = null, MessageLevel level = MessageLevel.Warning)
        {
            return ShowMessageInternalAsync(message, level, buttons, labels, null, title);
        }

        public Task ShowErrorAsync(string message)
        {
            return ShowMessageInternalAsync(message, MessageLevel.Error, MessageBoxButton.OK, null, null, null);
        }

        public async Task<bool> ShowQuestionAsync(string message, string title = null, string[] labels = null)
        {
            // Only Yes yields true; No or closing the box yields false.
            return await ShowMessageInternalAsync(message, MessageLevel.Question, MessageBoxButton.YesNo, labels, null, title) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Shows the message box over the selection, which pauses meanwhile; keys pressed in the
        /// selection reach the box.
        /// </summary>
        public Task<MessageBoxResult> ShowMessageAsync(IMessageSettings messageSettings)
        {
            // The dialog runs on the dispatcher, with the selection paused and no hover highlight.
            // On return the earlier state comes back, except that Initializing becomes Live, and
            // nothing is set while the manager is closing.
            return _dispatcherService.InvokeAsync(() =>
            {
                var previousState = _selectionState;
                SetSelectionState(SelectionState.Paused);
                ProcessHoverHighlight(null);
                try
                {
                    _messageBoxEx = _selectionMessageBoxFactory.Create(messageSettings.Buttons);
                    if (messageSettings.ButtonLabels != null)
                    {
                        _messageBoxEx.OverrideButtonLabels(messageSettings.ButtonLabels);
                    }

                    if (messageSettings.ButtonTooltips != null)
                    {
                        _messageBoxEx.SetButtonTooltips(messageSettings.ButtonTooltips);
                    }

                    // The handler must be attached before ShowDialog, which does not return until
                    // the box is closed; it registers the box's handles so that the selection
                    // leaves the box out.
                    _messageBoxEx.SourceInitialized += MessageBoxSourceInitialized;
                    return _messageBoxEx.ShowDialog(messageSettings);
                }
                finally
                {
                    // This runs even when ShowDialog throws, so the handles of the box never stay
                    // registered after it is gone.
                    if (_messageBoxExWindowHandles != null)
                    {
                        foreach (var handle in _messageBoxExWindowHandles)
                        {
                            _windowRegistry.UnRegisterWindowHandle(handle);
                        }
                    }

                    _messageBoxEx = null;
                    _messageBoxExWindowHandles = null;
                    if (!IsClosing)
                    {
                        SetSelectionState(previousState == SelectionState.Initializing ? SelectionState.Live : previousState);
                    }
                }
            });
        }

        private Task<MessageBoxResult> ShowMessageInternalAsync(string message, MessageLevel level, MessageBoxButton buttons, string[] labels, string[] tooltips, string title)
        {
            return ShowMessageAsync(new MessageSettings
            {
                Message = message,
                Caption = title,
                Buttons = buttons,
                ButtonLabels = labels,
                ButtonTooltips = tooltips,
                Icon = level switch
                {
                    MessageLevel.Error => MessageBoxImage.Error,
                    MessageLevel.Question => MessageBoxImage.Question,
                    MessageLevel.Information => MessageBoxImage.Information,
                    _ => MessageBoxImage.Warning,
                },
                Owner = _windowRegistry.GetSingleTopmostWindowAsOwner(),
            });
        }

        private void MessageBoxSourceInitialized(object sender, EventArgs e)
        {
            // The handles are kept so that the finally block of ShowMessageAsync can unregister
            // them.
            _messageBoxExWindowHandles = _windowRegistry.RegisterWindowHandle(sender, WindowBehaviours.IgnoredTopmost);
            EnforceTopmostWindows();
        }

        #endregion Messages

        #region Construction

        private void CreateSelectionWindows()
        {
            var title = nameof(SelectionWindowManager);
            // The selection windows are kept in a static cache shared by managers. When it is
            // reused, the registration and transparency hook below are not repeated; only the
            // per-screen placement that follows the branch runs again.
            if (CanUseCachedSelectionWindows(_screenInfos, _featuresService))
            {
                _isSelectionWindowsReused = true;
                _selectionWindowViewModels = s_selectionWindowViewModels;
            }
            else
            {
                ResetSelectionWindowsCache();
                // Each window is named by the manager and its index, and the index matches the
                // screen at the same position in _screenInfos.
                _selectionWindowViewModels = _screenInfos.Select((s, i) =>
                    _windowBuilder.CreateSelectionWindow(_designer.GetSelectionWindowControl(s.PerMonitorAwareBounds.Size, title + i), title + i)).ToList();
                s_selectionWindowViewModels = _selectionWindowViewModels;
                s_cachedScreenInfos = _screenInfos;
                _selectionWindowViewModels.ForEach(vm =>
                {
                    _windowRegistry.RegisterWindowHandle(vm.Window, WindowBehaviours.IgnoredSimulated);
                    vm.Window.SourceInitialized += (s, e) =>
                    {
                        if (vm.Window.TryGetHandle(out var handle))
                        {
                            _transparencyHooksProvider.EnableTransparency(handle);
                        }
                    };
                });
            }

            // A window is placed in the device-independent units of the system DPI, which is the
            // primary screen's.
            var systemFactor = _screenInfos.FirstOrDefault(s => s.IsPrimary)?.DpiFactor ?? 1;
            // The view models are paired with the screens by index, so both lists must hold the
            // same screens in the same order.
            for (var i = 0; i < _screenInfos.Length; i++)
            {
                var screen = _screenInfos[i];
                var vm = _selectionWindowViewModels[i];
                screen.ViewModel = vm;
                vm.Size = screen.PerMonitorAwareBounds.Size;
                // Position and size come from system-aware bounds divided by the primary factor.
                // With a factor of 1.5, a screen whose system-aware left is 2880 gets a Left of
                // 1920. The view model size, in contrast, uses the per-monitor bounds.
                vm.Window.Left = screen.SystemAwareBounds.Left / systemFactor;
                vm.Window.Top = screen.SystemAwareBounds.Top / systemFactor;
                vm.Window.Width = screen.SystemAwareBounds.Width / systemFactor;
                vm.Window.Height = screen.SystemAwareBounds.Height / systemFactor;
                vm.OffsetPoint.IsInteractive = false;
                ConnectToWindow(vm.Window);
            }
        }

        private void CreateHelperWindows()
        {
            _helperControlViewModel = _designer.GetHelperControl(this, _selectionActions);
            // The helper control is always requested, but the window is built only when required;
            // a simulated helper is registered with the simulated behaviour as well.
            if (IsHelperRequired(_selectionOptions))
            {
                _helperWindowViewModel = _windowBuilder.CreateHelperWindow(_helperControlViewModel);
                _windowRegistry.RegisterWindowHandle(_helperWindowViewModel.Window,
                    _helperWindowViewModel.IsSimulated ? WindowBehaviours.IgnoredSimulatedTopmost : WindowBehaviours.IgnoredTopmost);
                // Size changes only mark the helper area for recalculation, which is done later.
                _helperWindowViewModel.SizeChanged += (s, e) => _isHelperWindowAreaCalculusRequired = true;
            }

            _selectionEditorViewModel = _designer.GetSelectionEditorControl(this, _selectionActions);
            if (_selectionEditorViewModel != null)
            {
                _editorWindowViewModel = _windowBuilder.CreateElementEditorWindow(_selectionEditorViewModel);
                _windowRegistry.RegisterWindowHandle(_editorWindowViewModel?.Window, WindowBehaviours.IgnoredTopmost);
            }

            _highlightOptionsViewModel = _windowBuilder.CreateHighlightOptionsWindow();
            _highlightOptionsViewModel.Configuration = _designer.GetHighlightOptionsConfiguration();
            _highlightOptionsViewModel.IdleConfiguration = _designer.GetIdleSelectionOptionsConfiguration();
            _highlightOptionsViewModel.Clicked += HighlightOptionsClicked;
            _highlightOptionsViewModel.VisibilityChanged += (s, e) => _isHighlightOptionsAreaCalculusRequired = true;
            _windowRegistry.RegisterWindowHandle(_highlightOptionsViewModel.Window, WindowBehaviours.IgnoredSimulatedTopmost);

            // The action picker exists only when the option is enabled and the designer supplies a
            // control.
            if (_selectionOptions.EnableActionPicker)
            {
                _actionPickerControlViewModel = _designer.GetActionPickerControl(_selectionActions);
                if (_actionPickerControlViewModel != null)
                {
                    _actionPickerWindowViewModel = _windowBuilder.CreateActionPickerWindow(_actionPickerControlViewModel);
                    _actionPickerControlViewModel.VisibilityChanged += (s, e) => _isActionPickerAreaCalculusRequired = true;
                    _windowRegistry.RegisterWindowHandle(_actionPickerWindowViewModel.Window, WindowBehaviours.IgnoredSimulatedTopmost);
                }
            }
        }

        #endregion Construction
    }
}
