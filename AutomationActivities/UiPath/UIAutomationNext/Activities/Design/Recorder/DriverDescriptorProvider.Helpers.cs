using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Services;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.API.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Recorder;
using UiPath.UIAutomationNext.Recorder.Contracts;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    /// <summary>
    /// The provider's members that the other pieces call and the contracts ask for.
    /// </summary>
    internal sealed partial class DriverDescriptorProvider
    {
        public SelectorStrategy Strategy { get; set; }

        public async Task<IElementInfo> GetElementAtPositionAsync(ElementType elementType, Point point, ISelectionContext context, IProgressCallback callback, CancellationToken token)
        {
            // Native text picks words, not nodes; computer vision may swap the driver element for
            // the recognized one under the point.
            if (_helperViewModel?.IsNativeScrapingEnabled == true)
            {
                // Native text answers on its own; the driver is not asked.
                return await _nativeTextSelectionProvider.GetElementAtPositionAsync(elementType, point, context, callback, this, token);
            }
            var driverElement = await GetElementAtPositionAsyncWithDriver(callback, point, elementType, context, token, _logger?.GetPerformanceLogger("GetElementAtPositionAsync"));
            if (_helperViewModel?.IsComputerVisionEnabled == true)
            {
                // The driver element is passed along, and either it or the recognized element
                // comes back.
                return _computerVisionSelectionProvider.GetDriverOrComputerVisionElementAtPosition(elementType, Strategy, point, driverElement, context, callback, this);
            }
            return driverElement;
        }

        public async Task<IAppSelectionChanges> ApplicationAddedAsync(IElementInfo added, ISelectionContext context, IProgressCallback callback, CancellationToken token)
            => await BeforeAppSelectionChanged(added, callback, token);

        public Task<ISelectionChanges> ElementAddedAsync(IElementInfo added, ISelectionContext context, IProgressCallback callback, CancellationToken token)
            => ElementAddedAsync(context, added, callback, token);

        public Task<ISelectionChanges> RegionSelectedAsync(IRegionInfo regionInfo, ISelectionContext context, IProgressCallback callback, CancellationToken token)
            => CreateRegionElementAsync(context, regionInfo, callback, token);

        public Task<ISelectionChanges> ElementRemovedAsync(IElementInfo removed, ISelectionContext context, IProgressCallback callback, CancellationToken token)
        {
            var changes = new SelectionChanges();
            changes.Remove(removed);
            // A target keeps its unstable-selector state only while an anchor is left for it.
            if (removed.Type == ElementType.Anchor)
            {
                // This view treats the removal as already applied, so the check below counts only
                // the anchors left for this application.
                var contextWithChanges = new SelectionContextWithChanges(context, changes);
                // Only the first target of the removed anchor's application is updated.
                if (contextWithChanges.Find(e => e.Type == ElementType.Target && e.Application == removed.Application)?.Element is ITargetDescriptorElement target)
                {
                    ToggleTargetUnstableSelector(target.Element, contextWithChanges.Any(e => e.Type == ElementType.Anchor && e.Application == removed.Application));
                }
            }
            return Task.FromResult<ISelectionChanges>(changes);
        }

        public Task ElementSelectedAsync(IElementInfo selected, ISelectionContext context, IProgressCallback callback, CancellationToken token)
        {
            _selectionEditorViewModel?.SelectElement(selected?.Element as ITargetDescriptorElement, SelectElementReason.HighlightSelected);
            return Task.CompletedTask;
        }

        public Task ElementUnselectedAsync(ISelectionContext context, IProgressCallback callback, CancellationToken token) => Task.CompletedTask;

        public async Task<ISelectionChanges> GetLiveElements(SelectionRefreshReason reason, ISelectionContext context, IProgressCallback callback, CancellationToken token)
        {
            // Elements follow their nodes: each one whose node moved gets the new region.
            var regions = await GetElementsClippingRegionAsync(context, false);
            // Null, not an empty change set, is returned when regions are missing or the refresh
            // was cancelled.
            if (regions == null || token.IsCancellationRequested)
            {
                return null;
            }
            var changes = new SelectionChanges();
            foreach (var region in regions)
            {
                // Only descriptors whose region actually moved are updated and reported.
                if (region.Element.Element is TargetDescriptorElement descriptor && descriptor.Region != region.Region)
                {
                    descriptor.Update(region.Region);
                    changes.Update(region.Element);
                }
            }
            return changes;
        }

        public async Task<IAppSelectionChanges> GetLiveApplications(ISelectionContext context, IProgressCallback callback, CancellationToken token)
        {
            var changes = new AppSelectionChanges();
            foreach (var application in context.Applications.OfType<IApplicationDescriptorElement>())
            {
                // An application with no live descriptor is left out of the changes, not removed.
                var live = await GetApplicationDescriptorAsync(application, token);
                if (live != null)
                {
                    changes.Update(live);
                }
            }
            return changes;
        }

        public Task<SelectionElementsPositionData> GetPositionsAsync(ISelectionContext context, CancellationToken token)
            => Task.FromResult<SelectionElementsPositionData>(null);

        public async Task<float> GetAppZoomFactor(IDescriptorElement element)
        {
            var node = element.UiNodeX;
            if (node == null)
            {
                return 1f;
            }
            var zoom = await _driverService.GetAttributeAsync<double>(node, UiNodeAttribute.AppZoomFactor);
            // A zero, negative or missing zoom factor counts as 1. A reported 1.25 is passed on as
            // 1.25f.
            return zoom > 0 ? (float)zoom : 1f;
        }

        public async Task SelectionInitialized(ISelectionContext context, CancellationToken token)
        {
            foreach (var application in context.Applications.OfType<IApplicationDescriptorElement>().Where(a => a.NodeX != null))
            {
                // Cache keys exist for every application with a node before the editor is told the
                // selection started.
                await _selectionSessionData.EnsureCacheKeyAsync(application.NodeX);
            }

            _selectionEditorViewModel?.SelectionInitialized(context);
        }

        public async Task SelectionStarted(ISelectionContext context, IProgressCallback callback, CancellationToken token)
        {
            // Settings of the scoped application decide anchors and computer vision before the
            // first pick.
            if (context.Applications.OfType<IApplicationDescriptorElement>().FirstOrDefault()?.NodeX is { } node)
            {
                // Only the first application is used. If it has no node, the settings from before
                // are kept.
                TargetingMethodSettings = await GetTargetingMethodSettingsAsync(node);
            }
        }

        public Task<ISelectionChanges> SelectionUpdated(ISelectionContext context, ISelectionCustomData customData, IProgressCallback callback, CancellationToken token)
        {
            _helperViewModel?.SelectionUpdated(context, customData);
            _selectionEditorViewModel?.SelectionUpdated(context, customData);
            return Task.FromResult<ISelectionChanges>(null);
        }

        public async Task<ISelectionChanges> ProcessCustomDataAsync(IDescriptorElement application, ISelectionContext context, IProgressCallback callback, ISelectionCustomData customData, CancellationToken token)
        {
            switch (customData)
            {
                case NativeScrapingCustomData:
                    _helperViewModel?.UpdateNativeScrapingResults(await _nativeTextSelectionProvider.EnsureNativeScrapingAsync(context, callback, _selectionSessionData, true, token));
                    return null;
                case ComputerVisionCustomData:
                    var response = await _computerVisionSelectionProvider.EnsureCVCacheAsync(context, callback, _selectionSessionData, true, this, token);
                    _helperViewModel?.UpdateComputerVisionResults(response);
                    // Listeners are notified after the helper shows the new results.
                    CvStatusChanged?.Invoke(this, new ComputerVisionRefreshEventArgs(response));
                    return null;
                case RefreshImageCustomData refreshImage:
                    // The element's image is cut anew from a fresh screenshot of its application,
                    // taken with the selection's windows out of the way.
                    if (refreshImage.TargetDescriptor?.Element is { } target
                        && await GetApplicationCacheByTargetDescriptor(refreshImage.TargetDescriptor, token) is { } cache)
                    {
                        // The selection's windows would otherwise appear in the application
                        // screenshot.
                        await callback.HideUIIfNeededAsync();
                        try
                        {
                            await cache.RefreshAsync(true, ActivityType, token);
                        }
                        finally
                        {
                            // Restoring in finally brings the UI back even if the refresh throws
                            // or is cancelled.
                            await callback.RestoreUIIfNeededAsync();
                        }
                        // The image is cut after the UI is back, from the target's design-time
                        // rectangle in the refreshed cache.
                        refreshImage.ImageBase64 = await _selectionSessionData.GetImage(cache, target.DesignTimeRectangle, target.TargetType);
                    }
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Validation is needed only for targets newly created in this selection.
        /// </summary>
        public bool RequiresValidateOnConfirm(IReadOnlyCollection<IElementInfo> elements)
            => IsValidationEnabled && elements.Any(e => e.Type == ElementType.Target && e.Status == ElementStatus.Created);

        public ISelectionWindowViewModel GetSelectionWindowControl(SizeF size, string title)
        {
            // A null title shares its slot with the empty title. The size counts only when the
            // window is first created, and a later call with the same title gets the existing
            // window.
            if (!_selectionWindowViewModels.TryGetValue(title ?? string.Empty, out var window))
            {
                window = _componentFactory.CreateSelectionWindow(size);
                _selectionWindowViewModels[title ?? string.Empty] = window;
            }
            return window;
        }

        public IHelperControlViewModel GetHelperControl(ISelectionInteraction selectionInteraction, ISelectionActions selectionActions)
        {
            _selectionInteraction = selectionInteraction;
            _selectionActions = selectionActions;
            // The helper is created once, with the first interaction and actions. Later calls
            // update the fields only.
            return _helperViewModel ??= _componentFactory.CreateSelectionHelper(this, selectionInteraction, selectionActions);
        }

        public Task<RectangleF> ElementResizingAsync(IElementInfo original, RectangleF current, RectangleF desired)
            => Task.FromResult(GetElementResizeMode(original) == ElementResizeMode.NotSupported ? current : desired);

        /// <summary>
        /// Native text and computer vision read the application's screenshot, which a scroll makes
        /// stale; the driver reads the live application.
        /// </summary>
        public bool MouseWheelCompletedRequiresProcessing()
            => _helperViewModel is { } helper && (helper.IsNativeScrapingEnabled || helper.IsComputerVisionEnabled);

        public async Task ProcessMouseWheelCompletedAsync(ISelectionContext context, IProgressCallback callback, Point mousePosition, CancellationToken token)
        {
            // Scrolling changes what the application shows, so its session data is read again.
            foreach (var application in context.Applications.OfType<IApplicationDescriptorElement>().Where(a => a.NodeX != null && a.Contains(new RectangleF(mousePosition, SizeF.Empty))))
            {
                await RefreshApplicationSessionData(application.NodeX, callback, false, token);
            }
        }

        public void Dispose()
        {
            if (_actionPickerViewModel != null)
            {
                // The click handler is detached before cleanup, so a late click does not reach a
                // cleaned-up provider.
                _actionPickerViewModel.Clicked -= ActionPickerOnClick;
            }
            Cleanup();
            SelectionProvider?.Dispose();
            // The web helper lets go of its page's events.
            (_helperViewModel as IDisposable)?.Dispose();
        }

        public async Task<IEnumerable<IDescriptorElement>> GetAllNativeTextMatchesAsync(CancellationToken token)
        {
            var context = _selectionActions.GetSelectionContext();
            // Every word found is tied to the first application's node.
            var appNode = context.Applications.OfType<IApplicationDescriptorElement>().FirstOrDefault()?.NodeX;
            var results = await _nativeTextSelectionProvider.GetAllNativeTextResultsAsync(context, _selectionInteraction, _selectionSessionData, false, token);
            // Null results and results without words are skipped. An empty sequence is returned
            // instead of null.
            return results?.Where(r => r?.Infos != null).SelectMany(r => r.Infos).Select(w => (IDescriptorElement)new DriverNativeTextElement(appNode, SelectionResultCode.NodeFound, w)).ToList()
                ?? Enumerable.Empty<IDescriptorElement>();
        }

        public async Task<IEnumerable<IDescriptorElement>> GetAllComputerVisionMatchesAsync(CancellationToken token)
        {
            var regions = await _computerVisionSelectionProvider.GetAllElementsAsync(_selectionActions.GetSelectionContext(), _selectionInteraction, _selectionSessionData, this, token);
            return regions?.Select(r => (IDescriptorElement)new MatchDescriptorElement(r)).ToList() ?? Enumerable.Empty<IDescriptorElement>();
        }

        public async Task<IEnumerable<IMatchDescriptorElement>> GetMatchesAsync(ITargetDescriptorElement target, TargetSearchSteps step, IProgressCallback callback, CancellationToken token)
        {
            var cache = await GetApplicationCacheAsync(target, token);
            if (cache == null || target?.Element == null)
            {
                return Enumerable.Empty<IMatchDescriptorElement>();
            }
            // The search runs with this one step only, on a copy, so the target keeps its steps.
            var searched = target.Element.DeepCopy();
            // Every step is disabled first, so the one enabled next is the only one searched.
            searched.Disable(searched.SearchSteps);
            searched.Enable(step);
            var result = await _targetFindService.FindAsync(new TargetFindRequest { Target = searched, IsApplicationInForeground = true }, token);
            var area = cache.ApplicationArea;
            return result?.AllMatches?
                .Select(m => m.Target)
                .Where(m => m != null)
                .Select(m => (IMatchDescriptorElement)new MatchDescriptorElement(new RectangleF(m.Region.X + area.X, m.Region.Y + area.Y, m.Region.Width, m.Region.Height), m.Score, step))
                .ToList() ?? Enumerable.Empty<IMatchDescriptorElement>();
        }

        public async Task<ISelectionChanges> FindWithRuntime(ISelectionContext context, ISelectionChanges existingChanges, IApplicationCache cache, IProgressCallback callback, CancellationToken token)
        {
            if (cache == null || !TryGetApplicationDescriptor(context, existingChanges, out var app))
            {
                return null;
            }
            var target = context.AsTargetAnchorable(app, existingChanges);
            if (target == null)
            {
                return null;
            }
            // An anchor search is requested only when the target has at least one anchor.
            var result = await _targetFindService.FindAsync(new TargetFindRequest { Target = target, IsAnchorSearchRequired = target.Anchors?.Any() == true, IsApplicationInForeground = true }, token);
            // On cancellation nothing is reported, not even the response message.
            if (token.IsCancellationRequested)
            {
                return null;
            }
            await ProcessResponseMessage(result?.Message, callback, token);
            // Fuzzy matches are aligned with the nodes the user indicated.
            if (result != null && _targetIndicatedNodeCache.Count > 0)
            {
                await _selectionProcessingService.UpdateFuzzyMatchesIfRequiredAsync(_targetIndicatedNodeCache, result);
            }
            // The result is wrapped even when it is null, so the caller always gets custom data.
            return new SelectionChanges { CustomData = new SelectionChangesCustomData { RuntimeSearchResult = result } };
        }

        public void SetNextSelectorStrategy()
        {
            var strategies = (SelectorStrategy[])Enum.GetValues(typeof(SelectorStrategy));
            // Strategies cycle in declaration order and wrap around. With three values and the
            // last one set, (2 + 1) % 3 = 0 picks the first. A value that is not among them gives
            // IndexOf -1, so the first one is picked as well.
            SetSelectorStrategy(strategies[(Array.IndexOf(strategies, Strategy) + 1) % strategies.Length]);
        }

        public void SetSelectorStrategy(SelectorStrategy selectedStrategy)
        {
            Strategy = selectedStrategy;
        }

        public bool IsCvEnabledInProjectSettings(IApplicationDescriptorElement appDescriptor)
        {
            if (appDescriptor?.NodeX == null)
            {
                return false;
            }
            // The async lookup runs on the thread pool while the caller blocks for its result, so
            // its continuations do not need the blocked thread. GetAwaiter().GetResult() rethrows
            // the original exception, not an AggregateException.
            var settings = Task.Run(() => GetTargetingMethodSettingsAsync(appDescriptor.NodeX)).GetAwaiter().GetResult();
            return settings?.EnableComputerVision == true;
        }

        public bool ToggleComputerVision()
        {
            // Without a helper, the stored status is flipped, with an unset status counting as on.
            // From null, the first toggle gives false.
            var value = _helperViewModel?.ToggleComputerVision() ?? !(ComputerVisionStatus ?? true);
            // Both fields always take the value that is returned.
            s_isCVEnabled = ComputerVisionStatus = value;
            return value;
        }

        public Task SelectionReloaded() => _helperViewModel?.SelectionReloaded() ?? Task.CompletedTask;

        private bool TryGetApplicationDescriptor(ISelectionContext context, ISelectionChanges existingChanges, out IApplicationDescriptorElement application)
            => _selectionProcessingService.TryGetApplicationDescriptor(context, existingChanges, out application);

        private Task<IApplicationCache> GetApplicationCacheAsync(IUiNodeX node) => _selectionSessionData.GetOrAddApplicationCacheAsync(node);

        private async Task<IApplicationCache> GetApplicationCacheByTargetDescriptor(ITargetDescriptorElement targetDescriptorElement, CancellationToken token)
        {
            // A target without a node, or a cancelled token, gives no cache.
            if (targetDescriptorElement?.NodeX == null || token.IsCancellationRequested)
            {
                return null;
            }
            return await GetApplicationCacheAsync(targetDescriptorElement.NodeX);
        }

        private Task<IUiNodeX> GetLiveApplicationNode(ITargetApp targetApp, CancellationToken token)
            => _driverApplicationService.ActivateApplicationAsync(targetApp, token);

        /// <summary>
        /// The application's windows and the area they cover, the top-most window marked.
        /// </summary>
        private async Task<ApplicationInfo> GetApplicationInfo(ITargetApp targetApp, IUiNodeX liveApp, CancellationToken token)
        {
            var windows = await _driverApplicationService.GetDesignTimeApplicationWindows(liveApp, token);
            var mainArea = await _driverService.GetPositionAsync(liveApp, absolute: true);
            // Without the window list or the main area, no application info is built.
            if (windows == null || mainArea == null)
            {
                return null;
            }
            var area = new CombinedArea(mainArea.Value);
            // Minimized windows and windows without a node add nothing to the area.
            foreach (var window in windows.Windows.Where(w => !w.IsMinimized && w.NodeX != null))
            {
                area.Add(window.NodeX.AbsoluteRegion, window == windows.TopMost);
            }
            return new ApplicationInfo { Area = area, Windows = windows };
        }

        private Task<IApplicationDescriptorElement> CreateApplicationDescriptor(IUiNodeX liveApp, IProgressCallback callback, CancellationToken token)
            => GetTargetApplicationAsync(liveApp, callback, token);

        private Task<IUiNodeX> RefreshApplicationSessionData(IUiNodeX node, IProgressCallback callback, bool bypassCvCacheRefresh, CancellationToken token)
            => RefreshApplicationSessionData(node, callback, bypassCvCacheRefresh, RefreshSessionDataOptions.Default, token);

        private async Task<IUiNodeX> RefreshApplicationSessionData(IUiNodeX node, IProgressCallback callback, bool bypassCvCacheRefresh, RefreshSessionDataOptions options, CancellationToken token)
            => await RefreshApplicationSessionData(await _selectionSessionData.GetOrAddApplicationCacheAsync(node), node, callback, bypassCvCacheRefresh, options, token);

        /// <summary>
        /// Reads the application's session data again and returns its application node, or null.
        /// The flag marks the node as the application itself; then the computer vision cache is
        /// left as it is.
        /// </summary>
        private async Task<IUiNodeX> RefreshApplicationSessionData(IApplicationCache cache, IUiNodeX node, IProgressCallback callback, bool bypassCvCacheRefresh, RefreshSessionDataOptions options, CancellationToken token)
        {
            if (cache == null || node == null)
            {
                return null;
            }
            var application = await GetApplicationForLazySearchCacheAsync(bypassCvCacheRefresh, node, options, callback, cache, token);
            if (token.IsCancellationRequested)
            {
                return null;
            }
            // Computer vision is refreshed only when the flag does not bypass it, the cache has a
            // computer vision part, the project settings enable it and the status is not switched
            // off. An unset status counts as on.
            if (!bypassCvCacheRefresh && cache.CVCache != null && TargetingMethodSettings?.EnableComputerVision == true && (ComputerVisionStatus ?? true))
            {
                // This is not awaited. The application node is returned while the refresh keeps
                // running.
                TaskExtensions.DoNotAwait(cache.GetComputerVisionResultAsync(CvRefreshType.RefreshAsync, ActivityType, token));
            }
            return application;
        }

        /// <summary>
        /// A screenshot is needed when the project captures screenshots or computer vision is
        /// enabled.
        /// </summary>
        private Task<bool> IsSessionDataScreenshotRequiredAsync(IUiNodeX refNode)
            => Task.FromResult(_projectSettingsService.IsScreenshotCaptureEnabled() || TargetingMethodSettings?.EnableComputerVision == true);

        private async Task<ITargetingMethodSettings> GetTargetingMethodSettingsAsync(IUiNodeX node)
            => await _selectionProcessingService.GetTargetingMethodSettingsAsync(node, await _driverService.GetSelectorSafeAsync(node));

        private async Task<bool> IsValidProjectSettingsAsync(ITargetingMethodSettings settings, IProgressCallback callback)
        {
            if (settings != null)
            {
                return true;
            }
            await callback.ShowErrorAsync(UiPath_UIAutomationNext.OpenApplicationError);
            return false;
        }

        private async Task ApplyProjectSettingsSearchStepsAsync(ITargetDescriptorElement element)
        {
            // Settings already loaded take precedence. Otherwise they are read from the element's
            // own node, and without a node nothing is applied.
            var settings = TargetingMethodSettings ?? (element?.NodeX != null ? await GetTargetingMethodSettingsAsync(element.NodeX) : null);
            if (settings != null && element?.Element != null)
            {
                _selectionProcessingService.ApplyContextSearchSteps(element.Element, settings, ActivityType);
            }
        }

        private async Task<bool> ProcessRuntimeIfRequired(ISelectionContext context, ISelectionChanges changes, IApplicationCache cache, IProgressCallback callback, CancellationToken token)
        {
            // True means go on. With target find disabled or no cache, the runtime search is
            // skipped but the flow still continues.
            if (DisableTargetFind || cache == null)
            {
                return true;
            }
            var runtimeChanges = await FindWithRuntime(context, changes, cache, callback, token);
            // False only on cancellation.
            if (token.IsCancellationRequested)
            {
                return false;
            }
            changes.Merge(runtimeChanges);
            return true;
        }

        private async Task<SelectionChanges> ProcessObjectRepositoryMatchingAsync(IElementInfo added, IApplicationDescriptorElement application, ITargetDescriptorElement created, IProgressCallback callback, CancellationToken token)
        {
            // Repository matching runs only for targets with a non-blank full selector while the
            // provider is enabled.
            if (ObjectRepositoryProvider?.IsEnabled != true || added.Type != ElementType.Target || string.IsNullOrWhiteSpace(created?.Element?.FullSelector))
            {
                return null;
            }
            var matches = await ObjectRepositoryProvider.FindTargetsAsync(created.Element.FullSelector, created, application, token);
            // No custom data is returned when nothing matched.
            if (matches == null || matches.Count == 0)
            {
                return null;
            }
            return new SelectionChanges { CustomData = new SelectionChangesCustomData { ObjectRepositoryResult = matches } };
        }

        private void SendInvalidTargetTelemetry(ITargetAnchorable target)
        {
            if (_telemetryService?.IsEnabled == true)
            {
                _telemetryService.TrackEvent(new { ActivityType = ActivityType.ToString(), TargetType = target.TargetType.ToString(), target.ElementType }, "InvalidTargetForActivity");
            }
        }

        /// <summary>
        /// The activity type fills the message's first placeholder. Semantic selection uses its own
        /// wording.
        /// </summary>
        private string GetInvalidTargetMessage(ITargetDescriptorElement created)
            => string.Format(IsSemanticSelection ? UiPath_UIAutomationNext.InvalidTargetElementForSemanticActivityType : UiPath_UIAutomationNext.InvalidTargetElementForActivityType, ActivityType);

        /// <summary>
        /// The anchors the session data gave the created target, each where it lies on screen.
        /// </summary>
        private IEnumerable<IElementInfo> GetSemanticAnchorsElementInfo(IApplicationDescriptorElement application, ITargetDescriptorElement created)
        {
            // Anchor rectangles are relative to the application. At an application origin of (200,
            // 100), an anchor at (5, 8) lies at (205, 108). With no application there is no shift.
            var origin = application?.Region.Location ?? PointF.Empty;
            return created.Element is ITargetAnchorable { Anchors: { } anchors }
                ? anchors.Select(a => (IElementInfo)new ElementInfo(application, new TargetDescriptorElement(a)
                {
                    NodeX = created.NodeX,
                    Region = new RectangleF(a.DesignTimeRectangle.X + origin.X, a.DesignTimeRectangle.Y + origin.Y, a.DesignTimeRectangle.Width, a.DesignTimeRectangle.Height)
                }, ElementType.Anchor, ElementStatus.Created))
                : Enumerable.Empty<IElementInfo>();
        }

        /// <summary>
        /// Each word the auto-anchor service picks near the target becomes a text anchor of it,
        /// on the node under the word.
        /// </summary>
        private async Task<IEnumerable<IElementInfo>> GetAutoAnchorAsync(IApplicationScrapeProvider scrapeProvider, IDescriptorElement application, ITargetDescriptorElement target, IApplicationCache cache, IProgressCallback callback, CancellationToken token)
        {
            // The target is converted to application client coordinates and rounded to whole
            // pixels for the auto-anchor service.
            var words = await _autoAnchorService.GetAutoAnchorsAsync(scrapeProvider, Rectangle.Round(target.Region.Minus(cache.ApplicationArea)), token);
            var app = application as IApplicationDescriptorElement;
            var anchors = new List<IElementInfo>();
            foreach (var word in words ?? Array.Empty<WordInfoModel>())
            {
                // The node is looked up at the word's centre. A word at X 40 with width 20 is
                // probed at X 50.
                var node = scrapeProvider.GetNodeFromClientPointAsync(word.ClientRegion.X + word.ClientRegion.Width / 2, word.ClientRegion.Y + word.ClientRegion.Height / 2, token)?.UiNodeX;
                if (node == null || token.IsCancellationRequested)
                {
                    continue;
                }
                var response = await _selectionSessionData.CreateAsync(new CreateElementRequest
                {
                    NodeX = node,
                    AppNodeX = app?.NodeX,
                    IsTarget = false,
                    OwnerTarget = target.Element as ITargetAnchorable,
                    ActivityType = SelectionActivityType.None,
                    Strategy = Strategy,
                    WordInfo = word,
                    TargetType = TargetType.Native,
                    TargetApplication = app?.Application,
                    ApplicationCache = cache
                }, token);
                // Anchors that come back with an error message are dropped even if an element was
                // created.
                if (response?.Created != null && string.IsNullOrWhiteSpace(response.ErrorMessage))
                {
                    anchors.Add(new ElementInfo(application, response.Created, ElementType.Anchor, ElementStatus.Created));
                }
            }
            return anchors;
        }

        private void ToggleTargetUnstableSelector(ITarget target, bool hasAnchors)
        {
            // With anchors to lean on, a selector that does not hold is left out of the search;
            // it comes back once the last anchor goes.
            if (target == null)
            {
                return;
            }
            // Only a selector that is enabled and fails validation is turned off. The flag records
            // that this provider did it.
            if (hasAnchors && target.IsEnabled(TargetSearchSteps.Selector) && !target.IsValid(TargetSearchSteps.Selector))
            {
                target.Disable(TargetSearchSteps.Selector);
                _disabledUnstableSelector = true;
            }
            else if (!hasAnchors && _disabledUnstableSelector)
            {
                // The selector is turned back on only when this provider turned it off. A selector
                // disabled elsewhere stays off after the last anchor is removed.
                target.Enable(TargetSearchSteps.Selector);
                _disabledUnstableSelector = false;
            }
        }

        private async Task<bool> TryInferDriverFromComputerVisionElement(IElementInfo added, IApplicationCache cache)
        {
            // Only an element that is not itself computer vision based, and is backed by an
            // ElementInfo, can get a driver node inferred for it.
            if (added.Element is not IDriverComputerVisionElement { IsComputerVisionBased: false } cvElement || cache == null || added is not ElementInfo info)
            {
                return false;
            }
            var clientRegion = cvElement.Region.Minus(cache.ApplicationArea).ToRectangle();
            var node = await _targetFindInferNodeService.InferNodeAsync(clientRegion, cache.Application, cvElement.ToElementInfo()?.Element?.CategoryType ?? default, ActivityType);
            if (node == null)
            {
                return false;
            }
            // The inferred node replaces the element in place, keeping the region the user picked.
            info.Element = new DriverDescriptorElement(node, cvElement.Region);
            return true;
        }

        private async Task<IUiNodeX> GetTopParentByAreaAsync(Rectangle area, IDescriptorCommandParameters parameters, CancellationToken token)
        {
            // The region belongs to one window only when its corners all lie in the same one.
            IUiNodeX parent = null;
            // Right and Bottom are exclusive, so the last pixel is one less. For (0, 0, 100, 50)
            // the corners checked are (0, 0) and (99, 49).
            foreach (var corner in new[] { area.Location, new Point(area.Right - 1, area.Bottom - 1) })
            {
                var response = await SelectionProvider.GetNodeAtPositionAsync(new NodeAtPositionRequest { Point = corner, Strategy = Strategy, SelectionType = SelectionType.Application, IgnoredWindowsHandles = parameters?.IgnoredWindowsHandles }, token);
                // A node with no top parent stands for itself.
                var top = response?.Node == null ? null : await _driverService.GetTopParentAsync(response.Node) ?? response.Node;
                // If a corner has no node, or the two corners fall under different top windows,
                // there is no single parent.
                if (top == null || (parent != null && !await _driverService.AreEqualAsync(parent, top)))
                {
                    return null;
                }
                parent = top;
            }
            return parent;
        }

        private async Task<DriverDescriptorElement> GetDescriptorElementAsync(IUiNodeX node, ElementType elementType, Point point)
        {
            var position = await _driverService.GetPositionAsync(node, absolute: true);
            if (position == null)
            {
                return null;
            }
            // Without a position no element is built, and the caller gets null.
            return new DriverDescriptorElement(node, position.Value.CapToSingleScreen(point, _screenInfos));
        }

        private async Task<ElementRendering> GetWindowRenderingAsync(DriverDescriptorElement element, ElementRendering rendering)
            => SelectionProvider.IsWindowModeEnforced && await _selectionProcessingService.IsValidWindowAsync(element.NodeX) ? ElementRendering.AsWindow : rendering;

        private Task UpdateHelperSimulateModeInternalAsync()
        {
            // While the helper simulates the pointer, the hover highlight under it is suspended.
            if (_helperViewModel?.IsSimulated == true)
            {
                _selectionInteraction?.SuspendHoverHighlight();
            }
            else
            {
                _selectionInteraction?.ResumeHoverHighlight();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The targeting sections (web, desktop ...) whose project settings turn the selector off.
        /// </summary>
        private ISet<string> GetSectionsWithDisabledSelectors()
            => new HashSet<string>(Enum.GetNames(typeof(TargetingSettingsType))
                .Where(section => _projectSettingsService != null && _projectSettingsService.TryGetValue(PropertySettings.Property.Get(section, "EnableSelector"), out bool enabled) && !enabled));

        private Task<bool> IsTargetBlockedByBrowserDialog(ITargetAnchorable target, IUiNodeX application)
            => Task.Run(() => application?.AsDriver() is { } browser && target?.BrowserURL != null && browser.IsBrowserBlockedByADialog()?.IsBlocked == true);

        /// <summary>
        /// A browser dialog covers the page: its elements are shown as hidden, not as invalid.
        /// </summary>
        private ISelectionChanges GetSelectionChangesForWebTargetBlocked(ISelectionContext context)
        {
            var changes = new SelectionChanges();
            // Hidden, not invalid, so targets and anchors keep their state while the dialog is up.
            foreach (var element in context.Elements.Where(e => e.Type is ElementType.Target or ElementType.Anchor))
            {
                element.Status = ElementStatus.Hidden;
                changes.Update(element);
            }
            return changes;
        }

        private IEnumerable<CustomElementInfo> GetDuplicatedElements(TargetElementMatches<ITarget, TargetSearchSteps> matches, SelectionContextWithChanges context, IApplicationCache cache, IApplicationDescriptorElement application)
        {
            var area = cache.ApplicationArea;
            // The target comes first, then the anchors. Null matches and matches with an empty
            // region are skipped, so nothing of zero size is drawn.
            return new[] { matches.Target }.Concat(matches.Anchors ?? Array.Empty<TargetElementMatch<ITarget, TargetSearchSteps>>())
                .Where(m => m != null && !m.Region.IsEmpty)
                .Select(m => new CustomElementInfo(new MatchDescriptorElement(new RectangleF(m.Region.X + area.X, m.Region.Y + area.Y, m.Region.Width, m.Region.Height), m.Score, m.SearchStep))
                {
                    Application = application,
                    Type = m == matches.Target ? ElementType.Target : ElementType.Anchor,
                    Color = m == matches.Target ? SelectionElementColors.Target : SelectionElementColors.Anchor
                });
        }

        /// <summary>
        /// The target was not found: elements the search did not reach are marked invalid.
        /// </summary>
        private Task<SelectionChanges> SyncContextWithSearchResultAsync(ISelectionContext context, SelectionChanges changes, IApplicationCache cache)
        {
            // Elements that are already invalid are skipped, so the changes list only elements
            // whose status changes.
            foreach (var element in context.Elements.Where(e => e.Type is ElementType.Target or ElementType.Anchor && e.Status != ElementStatus.Invalid))
            {
                element.Status = ElementStatus.Invalid;
                changes.Update(element);
            }
            return Task.FromResult(changes);
        }
    }
}
