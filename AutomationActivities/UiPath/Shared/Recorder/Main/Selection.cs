using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Localization;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Main
{
    /// <summary>
    /// One selection: the user points at elements on the screen, the descriptor tells what they
    /// are, and the selection keeps them, shown as highlights, until it is confirmed, canceled or
    /// closed. The elements of earlier selections can be kept aside as idle groups.
    /// </summary>
    internal class Selection : ISelection, ISelectionActions, ISelectionContext, IIdleSelectionActions
    {
        private readonly ISelectionProvider _selectionProvider;
        private readonly IDescriptorProvider _descriptorProvider;
        private readonly IDispatcherService _dispatcherService;
        private readonly ISelectionWindowManagerFactory _selectionWindowManagerFactory;
        private readonly HighlightControlBuilder _highlightBuilder = new HighlightControlBuilder();
        /// <summary>
        /// Windows registered before SelectAsync creates the window manager. Each entry holds
        /// either an IntPtr handle or an IWindow, and SelectAsync hands them over and clears the
        /// list.
        /// </summary>
        private readonly List<(object Window, WindowBehaviours Behaviours)> _pendingWindows = new List<(object, WindowBehaviours)>();
        private SelectionData _data = new SelectionData();
        private ISelectionOptions _options = new SelectionOptions();
        private ISelectionWindowManager _windowManager;
        /// <summary>
        /// Completed by Close, Cancel or Stop. The first completion wins and later TrySetResult
        /// calls are ignored.
        /// </summary>
        private TaskCompletionSource<ISelectionData> _result;
        /// <summary>
        /// Cancelled when SelectAsync ends. This stops the descriptor calls and the hover lookups
        /// linked to it.
        /// </summary>
        private CancellationTokenSource _lifetime;
        /// <summary>
        /// Lookup for the latest mouse move. Each move cancels it and replaces it.
        /// </summary>
        private CancellationTokenSource _hover;
        private int _nextIdleSelectionId;

        public Selection(
            ISelectionProvider selectionProvider,
            IDescriptorProvider descriptorProvider,
            IDispatcherService dispatcherService,
            ISelectionWindowManagerFactory selectionWindowManagerFactory)
        {
            _selectionProvider = selectionProvider;
            _descriptorProvider = descriptorProvider;
            _dispatcherService = dispatcherService;
            _selectionWindowManagerFactory = selectionWindowManagerFactory;
        }

        public event EventHandler Started;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<SelectionConfirmedEventArgs> SelectionConfirmed;

        public ISelectionOptions SelectionOptions => _options;

        #region ISelectionContext

        public IReadOnlyCollection<IDescriptorElement> Applications => _data.Selection.Select(a => a.Application).ToList();

        public IReadOnlyCollection<IElementInfo> Elements => _data.GetElements().ToList();

        public IReadOnlyCollection<IIdleElementInfo> IdleElements => _data.GetIdleElements().ToList();

        public SelectionElementTypes EnabledElementTypes => _options.ElementTypes;

        /// <summary>
        /// Before SelectAsync there is no window manager, and this reads as Add.
        /// </summary>
        public AnchorMode AnchorMode => _windowManager?.AnchorMode ?? AnchorMode.Add;

        #endregion ISelectionContext

        #region ISelection

        /// <summary>
        /// Before SelectAsync, the window is queued and registered once the window manager exists.
        /// </summary>
        public void RegisterWindow(IntPtr windowHandle, WindowBehaviours behaviours)
        {
            if (_windowManager != null)
            {
                _windowManager.RegisterWindow(windowHandle, behaviours);
                return;
            }

            _pendingWindows.Add((windowHandle, behaviours));
        }

        public void RegisterWindow(IWindow window, WindowBehaviours behaviours)
        {
            if (_windowManager != null)
            {
                _windowManager.RegisterWindow(window, behaviours);
                return;
            }

            _pendingWindows.Add((window, behaviours));
        }

        /// <summary>
        /// Shows the selection windows with the given applications and elements, and returns the
        /// selection once it is confirmed or closed; null when it is canceled.
        /// </summary>
        public async Task<ISelectionData> SelectAsync(ISelectionOptions options)
        {
            // Each call starts over. The options fall back to defaults, the data is emptied, and a
            // new result and lifetime replace the old ones.
            _options = options ?? new SelectionOptions();
            _data = new SelectionData();
            _result = new TaskCompletionSource<ISelectionData>();
            _lifetime = new CancellationTokenSource();
            _windowManager = _selectionWindowManagerFactory.Create(
                _descriptorProvider as IDescriptorProviderDesigner,
                _selectionProvider as ISelectionInputProvider,
                this);
            // The cast back to IntPtr holds because the queue only receives IWindow or IntPtr
            // values.
            foreach (var (window, behaviours) in _pendingWindows)
            {
                if (window is IWindow managed)
                {
                    _windowManager.RegisterWindow(managed, behaviours);
                }
                else
                {
                    _windowManager.RegisterWindow((IntPtr)window, behaviours);
                }
            }

            _pendingWindows.Clear();
            ConnectToWindowManager();
            try
            {
                // Applications are set before elements, so AddToData can match each element to an
                // application by region.
                foreach (var application in _options.Applications ?? Enumerable.Empty<IDescriptorElement>())
                {
                    await SetApplicationAsync(application);
                }

                if (_options.Elements?.Any() == true)
                {
                    await SetSelectionAsync(_options.Elements, _options.PointOptions.Point);
                }

                // The descriptor is initialized before the windows show. Started is raised only
                // after SelectionStarted has finished.
                await _descriptorProvider.SelectionInitialized(this, _lifetime.Token);
                _windowManager.Show();
                _windowManager.SetSelectionState(SelectionState.Live);
                await _windowManager.WithProgressCallback(null, callback => _descriptorProvider.SelectionStarted(this, callback, _lifetime.Token));
                Started?.Invoke(this, EventArgs.Empty);
                if (_options.CheckOutOfViewElements)
                {
                    await _windowManager.CheckOutOfViewElementsAsync();
                }

                // Waits until Close, Cancel or Stop completes the result.
                return await _result.Task;
            }
            finally
            {
                // Runs even when a step above throws. Cancelling first stops pending descriptor
                // calls, and detaching the handlers means late window events are not handled while
                // the windows close.
                _lifetime.Cancel();
                _windowManager.SetSelectionState(SelectionState.Closing);
                DisconnectFromWindowManager();
                await _windowManager.CloseAsync();
            }
        }

        /// <summary>
        /// Raises SelectionChanged twice, once from ClearActiveSelectionAsync and once at the end.
        /// Application regions are dropped only when clearApplications is true.
        /// </summary>
        public async Task ClearAsync(bool clearApplications = false)
        {
            await ClearActiveSelectionAsync();
            // ToList, because RemoveFromData edits the lists being enumerated.
            foreach (var idle in _data.GetIdleElements().ToList())
            {
                RemoveFromData(idle.Element);
            }

            if (clearApplications)
            {
                foreach (var application in _data.Selection.Select(a => a.Application).ToList())
                {
                    _windowManager?.RemoveApplicationRegion(application);
                }

                _data = new SelectionData();
            }

            RaiseSelectionChanged();
        }

        /// <summary>Removes the elements that are being selected; the idle ones stay.</summary>
        public Task ClearActiveSelectionAsync()
        {
            // ToList, because RemoveFromData edits the lists being enumerated.
            foreach (var element in _data.GetElements().ToList())
            {
                RemoveFromData(element.Element);
            }

            RaiseSelectionChanged();
            return Task.CompletedTask;
        }

        public ISelectionData GetSelectionDataSlim() => _data.Clone();

        public Task<ISelectionData> GetSelectionDataAsync() => Task.FromResult(GetSelectionDataSlim());

        /// <summary>
        /// Null before SelectAsync.
        /// </summary>
        public ISelectionInteraction GetSelectionInteraction() => _windowManager;

        public ISelectionActions GetSelectionActions() => this;

        public IIdleSelectionActions GetIdleSelectionActions() => this;

        public IDescriptorProvider GetDescriptorProvider() => _descriptorProvider;

        /// <summary>Replaces the elements being selected with the given ones, and the point in their applications.</summary>
        public async Task SetSelectionAsync(IEnumerable<IElementInfo> elements, IPointData pointData = null)
        {
            // Clearing first makes this a replacement. Null elements leave the selection empty.
            await ClearActiveSelectionAsync();
            foreach (var element in elements ?? Enumerable.Empty<IElementInfo>())
            {
                AddToData(element);
            }

            // A null point leaves each application's point as it was.
            if (pointData != null)
            {
                foreach (var application in _data.Selection)
                {
                    application.Point = pointData;
                }
            }

            RaiseSelectionChanged();
        }

        public Task SetApplicationAsync(IDescriptorElement application)
        {
            // Null and duplicate applications are ignored. A region is shown only once a window
            // manager exists.
            if (application != null && !_data.IsApplicationInSelection(application))
            {
                _data.AddApplication(application);
                _windowManager?.AddApplicationRegion(application, _options.SnapWindows);
            }

            return Task.CompletedTask;
        }

        #endregion ISelection

        #region ISelectionActions

        public ISelectionContext GetSelectionContext() => this;

        public ISelectionOptions GetSelectionOptions() => _options;

        /// <summary>
        /// Before SelectAsync there is no result, so this completes at once with null.
        /// </summary>
        public Task<ISelectionData> GetResultAsync() => _result?.Task ?? Task.FromResult<ISelectionData>(null);

        public Task Validate(IDescriptorElement application)
        {
            return WithDescriptor(application, callback => _descriptorProvider.ValidateAsync(application, this, callback, Token));
        }

        public async Task<bool> Refresh(SelectionRefreshReason reason = SelectionRefreshReason.Default)
        {
            ISelectionChanges changes = null;
            // Returns true when the live elements added, removed or updated at least one element.
            await _windowManager.WithProgressCallback(null, async callback => changes = await _descriptorProvider.GetLiveElements(reason, this, callback, Token));
            return Apply(changes);
        }

        public Task ProcessCustomDataAsync(IDescriptorElement application, ISelectionCustomData customData)
        {
            return WithDescriptor(application, callback => _descriptorProvider.ProcessCustomDataAsync(application, this, callback, customData, Token));
        }

        /// <summary>Ends the selection with the elements selected so far, without confirming them.</summary>
        public Task Close()
        {
            // SelectionConfirmed is not raised here. After Cancel or Stop, this does nothing.
            _result?.TrySetResult(GetSelectionDataSlim());
            return Task.CompletedTask;
        }

        public Task Cancel()
        {
            _windowManager?.SetSelectionState(SelectionState.CancelRequested);
            _result?.TrySetResult(null);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pauses the selection and hides its windows as the options say; a timed pause shows the
        /// time left and resumes by itself.
        /// </summary>
        public Task Pause(IPauseOptions options)
        {
            // Only valid after SelectAsync has created the window manager.
            _windowManager.Hide(options);
            _windowManager.Pause();
            if (options.IsTimerBased)
            {
                var timer = _windowManager.ShowTimerWindow(options.PauseDuration, RecorderStrings.TimerWindowMessage);
                // Resume runs through the dispatcher service and is not awaited.
                timer.TimeOut += (s, e) => _dispatcherService.InvokeAsync(Resume).DoNotAwait();
            }

            return Task.CompletedTask;
        }

        public Task Resume()
        {
            // A timer can fire after the selection started closing. In that case the windows stay
            // hidden.
            if (_windowManager.IsClosing)
            {
                return Task.CompletedTask;
            }

            _windowManager.Show();
            _windowManager.Resume();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Confirms the selection: the descriptor validates it first when it asks to, and a
        /// selection that must not be empty stays open while it is.
        /// </summary>
        public async Task Stop()
        {
            // With AllowEmptySelection off, an empty selection returns without completing the
            // result, so the selection stays open.
            var elements = _data.GetElements().ToList();
            if (!_options.AllowEmptySelection && elements.Count == 0)
            {
                return;
            }

            // ToList, because Validate applies descriptor changes that can edit _data.Selection.
            if (_descriptorProvider.RequiresValidateOnConfirm(elements))
            {
                foreach (var application in _data.Selection.Select(a => a.Application).ToList())
                {
                    await Validate(application);
                }
            }

            if (_options.IsSelectionSnapshotRequired)
            {
                foreach (var application in _data.Selection)
                {
                    application.SelectionSnapshotBase64 = await _windowManager.GetSelectionSnapshot(application.Application);
                }
            }

            // SelectionConfirmed receives the same data object that completes the result.
            var data = GetSelectionDataSlim();
            SelectionConfirmed?.Invoke(this, new SelectionConfirmedEventArgs(data));
            _result?.TrySetResult(data);
        }

        /// <summary>Adds the element as the descriptor sees it, of the type asked for.</summary>
        public Task AddElementAsync(IDescriptorElement element, ElementType elementType, IElementActionInfo actionInfo)
        {
            // The first application whose region contains the element, or null when none does. The
            // descriptor is then called with a null application.
            var application = _data.Selection.Select(a => a.Application).FirstOrDefault(a => a.Contains(element.Region));
            var info = new ElementInfo(application, element, elementType) { ActionInfo = actionInfo };
            return WithDescriptor(application, callback => _descriptorProvider.ElementAddedAsync(info, this, callback, Token));
        }

        public Task AddRegionAsync(IRegionInfo regionInfo)
        {
            return WithDescriptor(regionInfo.Application, callback => _descriptorProvider.RegionSelectedAsync(regionInfo, this, callback, Token));
        }

        public async Task<bool> RemoveElementAsync(IDescriptorElement element)
        {
            var info = _data.GetElementInfo(element);
            if (info == null)
            {
                return false;
            }

            ISelectionChanges changes = null;
            await _windowManager.WithProgressCallback(info.Application, async callback => changes = await _descriptorProvider.ElementRemovedAsync(info, this, callback, Token));
            // When the descriptor reports no changes, the element is removed anyway.
            if (changes == null)
            {
                changes = new SelectionChanges();
                ((SelectionChanges)changes).Remove(info);
            }

            Apply(changes);
            // True when the element is gone afterwards, whatever the descriptor did.
            return _data.GetElementInfo(element) == null;
        }

        #endregion ISelectionActions

        #region IIdleSelectionActions

        /// <summary>Keeps the elements aside, as a group shown apart from the selection; gives the group's id.</summary>
        public int AddIdleSelection(IEnumerable<IElementInfo> elements)
        {
            // Pre-increment, so ids start at 1. An id is used up even for a null or empty list,
            // which gives a group with no elements.
            var id = ++_nextIdleSelectionId;
            foreach (var element in elements ?? Enumerable.Empty<IElementInfo>())
            {
                AddIdle(new IdleElementInfo(element, id));
            }

            RaiseSelectionChanged();
            return id;
        }

        /// <summary>Makes the idle group the selection, and the selection idle.</summary>
        public bool SetActiveSelection(int id)
        {
            var group = _data.GetIdleElements(e => e.SelectionId == id).ToList();
            if (group.Count == 0)
            {
                return false;
            }

            // The group was collected beforehand, so the newly idled group is not pulled back in
            // below.
            SetActiveSelectionAsIdle();
            foreach (var idle in group)
            {
                // Removing before adding leaves the element with a single entry and a single
                // highlight.
                RemoveFromData(idle.Element);
                AddToData(idle.ToElementInfo());
            }

            RaiseSelectionChanged();
            return true;
        }

        public int SetActiveSelectionAsIdle()
        {
            var active = _data.GetElements().ToList();
            if (active.Count == 0)
            {
                // Nothing active means no group is created. 0 is never a group id.
                return 0;
            }

            foreach (var element in active)
            {
                RemoveFromData(element.Element);
            }

            return AddIdleSelection(active);
        }

        public bool RemoveIdleSelection(int id)
        {
            var group = _data.GetIdleElements(e => e.SelectionId == id).ToList();
            group.ForEach(e => RemoveFromData(e.Element));
            RaiseSelectionChanged();
            // SelectionChanged is raised even when no group had this id.
            return group.Count > 0;
        }

        public IEnumerable<IIdleElementInfo> GetIdleElements(Func<IIdleElementInfo, bool> filter) => _data.GetIdleElements(filter);

        public void UpdateIdleElementsRendering(Func<IIdleElementInfo, bool> filter, ElementRendering rendering)
        {
            foreach (var idle in _data.GetIdleElements(filter))
            {
                // Idle elements without a highlight are skipped.
                if (_windowManager?.GetHighlight(idle.Element) is { } highlight)
                {
                    highlight.RenderingType = rendering.Type;
                }
            }
        }

        #endregion IIdleSelectionActions

        #region Window manager events

        private void ConnectToWindowManager()
        {
            _windowManager.MouseMove += WindowManagerMouseMove;
            _windowManager.MouseClick += WindowManagerMouseClick;
            _windowManager.RegionSelected += WindowManagerRegionSelected;
            _windowManager.HighlightDeleted += WindowManagerHighlightDeleted;
            _windowManager.HighlightSelectedChanged += WindowManagerHighlightSelectedChanged;
        }

        private void DisconnectFromWindowManager()
        {
            _windowManager.MouseMove -= WindowManagerMouseMove;
            _windowManager.MouseClick -= WindowManagerMouseClick;
            _windowManager.RegionSelected -= WindowManagerRegionSelected;
            _windowManager.HighlightDeleted -= WindowManagerHighlightDeleted;
            _windowManager.HighlightSelectedChanged -= WindowManagerHighlightSelectedChanged;
        }

        /// <summary>Highlights the element under the mouse; a newer move cancels the lookup of an older one.</summary>
        private async void WindowManagerMouseMove(object sender, MouseMoveEventArgs args)
        {
            // Linking to the lifetime token means ending the selection also cancels the lookup.
            _hover?.Cancel();
            var hover = _hover = CancellationTokenSource.CreateLinkedTokenSource(Token);
            // Only cancellation is caught. In an async void method, any other exception is
            // rethrown on the synchronization context.
            try
            {
                var element = await _descriptorProvider.GetElementAtPositionAsync(CurrentElementType(), args.MousePosition, this, _windowManager, hover.Token);
                // A result that arrives after a newer move, or while the windows are not
                // interactive, is dropped. This way a stale lookup never replaces the current
                // highlight.
                if (hover.IsCancellationRequested || !_windowManager.IsInteractive)
                {
                    return;
                }

                _windowManager.ProcessHoverHighlight(element?.Element == null
                    ? null
                    : _highlightBuilder.CreateHighlight(element.Element, new HighlightOptions { ElementType = element.Type, PinType = PinType.None, Rendering = element.Rendering }));
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>Adds the element under the click to the selection.</summary>
        private async void WindowManagerMouseClick(object sender, MouseInputEventArgs args)
        {
            try
            {
                // Uses the lifetime token rather than a hover token, so later mouse moves do not
                // cancel a click.
                var element = await _descriptorProvider.GetElementAtPositionAsync(CurrentElementType(), args.MousePosition, this, _windowManager, Token);
                if (element?.Element == null)
                {
                    return;
                }

                await WithDescriptor(element.Application, callback => _descriptorProvider.ElementAddedAsync(element, this, callback, Token));
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void WindowManagerRegionSelected(object sender, IRegionInfo regionInfo)
        {
            AddRegionAsync(regionInfo).DoNotAwait();
        }

        private void WindowManagerHighlightDeleted(IHighlightControlViewModel sender, EventArgs e)
        {
            RemoveElementAsync(sender.Element).DoNotAwait();
        }

        private void WindowManagerHighlightSelectedChanged(IHighlightControlViewModel sender, EventArgs e)
        {
            // Ignored when the highlight's element is no longer in the selection.
            var info = _data.GetElementInfo(sender.Element);
            if (info == null)
            {
                return;
            }

            (sender.IsSelected
                ? _windowManager.WithProgressCallback(info.Application, callback => _descriptorProvider.ElementSelectedAsync(info, this, callback, Token))
                : _windowManager.WithProgressCallback(info.Application, callback => _descriptorProvider.ElementUnselectedAsync(this, callback, Token))).DoNotAwait();
        }

        #endregion Window manager events

        #region Changes

        /// <summary>
        /// Before SelectAsync, calls receive CancellationToken.None and cannot be cancelled.
        /// </summary>
        private CancellationToken Token => _lifetime?.Token ?? CancellationToken.None;

        /// <summary>What a click adds: a window in window mode, an anchor while adding one to a target, else a target.</summary>
        private ElementType CurrentElementType()
        {
            // Requires the window manager, so this runs only during a selection.
            if (_windowManager.SelectionMode == SelectionMode.Window)
            {
                return ElementType.Window;
            }

            var hasTarget = _data.GetElements().Any(e => e.Type == ElementType.Target);
            // Example: with a target already picked, AnchorMode Add and anchors enabled, the next
            // click adds an anchor. With no target yet, it adds a target.
            return hasTarget && AnchorMode == AnchorMode.Add && _options.ElementTypes.HasFlag(SelectionElementTypes.Anchor)
                ? ElementType.Anchor
                : ElementType.Target;
        }

        private async Task WithDescriptor(IDescriptorElement application, Func<IProgressCallback, Task<ISelectionChanges>> call)
        {
            ISelectionChanges changes = null;
            // Changes are applied after the progress scope ends. Null changes apply nothing and
            // raise no event.
            await _windowManager.WithProgressCallback(application, async callback => changes = await call(callback));
            Apply(changes);
        }

        /// <summary>
        /// Applies what the descriptor changed: removed and updated elements leave their highlights,
        /// added and updated ones get new ones; a requested close ends the selection.
        /// </summary>
        private bool Apply(ISelectionChanges changes)
        {
            if (changes == null)
            {
                return false;
            }

            // Removals run first. An updated element is removed and added again, so its highlight
            // is rebuilt.
            foreach (var removed in changes.Removed)
            {
                RemoveFromData(removed.Element);
            }

            foreach (var updated in changes.Updated)
            {
                RemoveFromData(updated.Element);
                AddToData(updated);
            }

            foreach (var added in changes.Added)
            {
                AddToData(added);
            }

            if (changes.CustomElements.Count > 0)
            {
                _windowManager.ShowCustomElementsAsync(changes.CustomElements.Select(c => c.Element)).DoNotAwait();
            }

            if (changes.CustomData != null)
            {
                _descriptorProvider.SelectionUpdated(this, changes.CustomData, _windowManager, Token).DoNotAwait();
            }

            // Raised before any close or stop, so handlers see the change before the result
            // completes.
            RaiseSelectionChanged();
            if (changes.IsForceCloseRequested)
            {
                Close().DoNotAwait();
            }
            else if (_options.AutoClose && changes.Added.Any(a => a.Type == ElementType.Target))
            {
                Stop().DoNotAwait();
            }

            // Custom elements and custom data alone do not count as a change.
            return changes.Added.Count + changes.Removed.Count + changes.Updated.Count > 0;
        }

        private void AddToData(IElementInfo element)
        {
            var application = element.Application ?? _data.Selection.Select(a => a.Application).FirstOrDefault(a => a.Contains(element.Element.Region));
            if (application != null)
            {
                // SetApplicationAsync works synchronously, so a new application is in _data before
                // the lookup below.
                SetApplicationAsync(application).DoNotAwait();
            }

            // An element with no application goes under the first application. When the selection
            // is empty, it goes into a new entry with a null application.
            var applicationData = application == null ? _data.Selection.FirstOrDefault() ?? _data.AddApplication((IDescriptorElement)null) : _data.GetApplicationData(application);
            applicationData.Elements.Add(element);
            _windowManager?.Add(_highlightBuilder.CreateHighlight(element.Element, new HighlightOptions
            {
                ElementType = element.Type,
                PinType = PinType.Active,
                Rendering = element.Rendering,
            }));
        }

        private void AddIdle(IIdleElementInfo element)
        {
            // An unknown application is added to the data, but no region is shown for it.
            var applicationData = element.Application == null ? _data.Selection.FirstOrDefault() ?? _data.AddApplication((IDescriptorElement)null) : _data.GetApplicationData(element.Application) ?? _data.AddApplication(element.Application);
            applicationData.IdleElements.Add(element);
            _windowManager?.Add(_highlightBuilder.CreateHighlight(element.Element, new HighlightOptions
            {
                ElementType = element.Type,
                PinType = PinType.Idle,
                GroupId = element.SelectionId,
                Rendering = element.Rendering,
                IsIncludedInSnapshot = element.IsIncludedInSnapshot,
            }));
        }

        private void RemoveFromData(IDescriptorElement element)
        {
            _data.Remove(element);
            foreach (var application in _data.Selection)
            {
                // == on the interface compares references, so only this exact element object
                // leaves the idle lists.
                application.IdleElements.RemoveAll(e => e.Element == element);
            }

            // The highlight is removed even when the element was not in the data.
            _windowManager?.Remove(new[] { element });
        }

        private void RaiseSelectionChanged()
        {
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(GetSelectionDataSlim()));
        }

        #endregion Changes
    }
}
