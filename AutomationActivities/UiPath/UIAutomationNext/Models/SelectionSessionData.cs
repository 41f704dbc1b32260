/*
 * Keeps one application cache per application window, and builds target or anchor descriptors from
 * a node the user selected at design time. Each application node maps to an ApplicationKey, made
 * of its window handle and whether its UI system is web. That key then leads to a
 * SessionDataApplicationCache, which holds screenshots, CV results and native scraping for that
 * window. CreateAsync reads the node's selector, search steps, regions, text, CV data, fuzzy
 * selector and friendly name through the selection service and the cache it is given, and returns
 * a descriptor or an error response. Caches are refreshed, replaced or dropped as their windows
 * change, and Dispose releases all of them once.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Triggers;
using UiPath.UIAutomationNext.Utils;
using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext.Models
{
    internal sealed class SelectionSessionData : ISelectionSessionData, ISearchCacheProvider, IDisposable
    {
        /// <summary>
        /// Identifies an application by window handle plus browser flag. Equals(null) returns
        /// false: comparing the handle with a null lifted value is false, so other.IsBrowser is
        /// never read.
        /// </summary>
        class ApplicationKey : IEquatable<ApplicationKey>
        {
            public ApplicationKey(int windowHandle, bool isBrowser)
            {
                WindowHandle = windowHandle;
                IsBrowser = isBrowser;
            }

            public int WindowHandle { get; }

            public bool IsBrowser { get; }

            public bool Equals(ApplicationKey other)
            {
                return WindowHandle == other?.WindowHandle && IsBrowser == other.IsBrowser;
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as ApplicationKey);
            }
            
            public override int GetHashCode()
            {
                // Negates the handle for browser keys, so the same window yields different hashes,
                // e.g. 100 for a desktop key and -100 for a browser key. Handle 0 hashes to 0
                // either way; Equals still tells such keys apart.
                return WindowHandle * (IsBrowser ? -1 : 1);
            }
        }

        /// <summary>
        /// Longest friendly name, counted before quoting, that FormatFriendlyName keeps without
        /// shortening.
        /// </summary>
        private const int FriendlyNameLimit = 24;

        /// <summary>
        /// Attribute values longer than this many characters are not added to the fuzzy selector's
        /// last tag.
        /// </summary>
        private const int FuzzyAttributeValueLimit = 1 * 1024; // 1KB

        /// <summary>
        /// State words that IsValidElementText rejects, case-insensitively, as the text of check
        /// boxes and radio buttons.
        /// </summary>
        private const string CheckedText = "checked";
        private const string UncheckedText = "unchecked";

        private readonly ISelectionService _selectionService;

        private readonly IPerformanceLogger _performanceLogger;

        /// <summary>
        /// Holds one cache per key. GetOrAddApplicationCacheAsync replaces an entry when the node
        /// behind the key differs, and RefreshAllApplicationCaches removes stale ones.
        /// </summary>
        private readonly Dictionary<ApplicationKey, SessionDataApplicationCache> _applicationCache;

        /// <summary>
        /// Memoizes the key per node, so the window handle and UI system name are queried only once
        /// for each node instance.
        /// </summary>
        private readonly Dictionary<IUiNodeX, ApplicationKey> _applicationKeyCache;
        
        /// <summary>
        /// Lets Dispose run its cleanup a single time.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Read from the global feature flag on each access; it cannot be set for a single session.
        /// </summary>
        public bool UsePrintWindowScreenshot => Features.EnablePrintWindowScreenshot;
        /// <summary>
        /// Passed to each cache when it is created, so changing it affects only caches created
        /// afterwards.
        /// </summary>
        public OCREngineData OCREngine { get; set; }

        public bool IsSemanticSelection { get; set; }

        public bool EnableCacheRefreshOnApp { get; set; }

        public bool EnableCacheRefreshOnTarget { get; set; }

        /// <summary>
        /// The performance logger exists only when a factory is given and TryCreate succeeds;
        /// otherwise it stays null and every ?. logging call below is skipped.
        /// </summary>
        public SelectionSessionData(
            ISelectionService selectionService,
            IFeaturesService featuresService,
            ITaggedLoggerFactory factory = null)
        {
            _selectionService = selectionService;

            _applicationCache = new Dictionary<ApplicationKey, SessionDataApplicationCache>();
            _applicationKeyCache = new Dictionary<IUiNodeX, ApplicationKey>();

            if (factory != null && factory.TryCreate("Selection", out var logger))
            {
                // Named after CreateAsync, since that method records most of the steps.
                _performanceLogger = logger.GetPerformanceLogger(nameof(CreateAsync));
            }
        }

        public ISelectionService SelectionService => _selectionService;

        /// <summary>
        /// Computes and stores the key for the node so that the synchronous GetApplicationCache can
        /// find it later. A null node completes at once.
        /// </summary>
        public Task EnsureCacheKeyAsync(IUiNodeX application)
        {
            return application == null ? Task.CompletedTask : GetApplicationKeyAsync(application);
        }

        /// <summary>
        /// Looks up the key, then reuses the stored cache only when the selection service reports
        /// that its node equals the given one. Otherwise the old cache is disposed and a new one is
        /// created and stored. E.g. a window that keeps its handle but is reached through a node
        /// that is not equal gets a fresh cache.
        /// </summary>
        public async Task<IApplicationCache> GetOrAddApplicationCacheAsync(IUiNodeX application)
        {
            if (application == null)
            {
                return null;
            }

            var applicationKey = await GetApplicationKeyAsync(application);

            if (!_applicationCache.TryGetValue(applicationKey, out var cache) ||
                !await _selectionService.AreEqualAsync(application, cache.Application))
            {
                // The cache is null when the key had no entry, hence the null-conditional dispose.
                cache?.Dispose();

                cache = await SessionDataApplicationCache.CreateAsync(_selectionService, application, OCREngine);

                _applicationCache[applicationKey] = cache;
            }
            
            return cache;
        }

        /// <summary>
        /// Makes no service calls, so it returns null unless the key for this exact node was
        /// computed earlier by EnsureCacheKeyAsync or GetOrAddApplicationCacheAsync and a cache is
        /// stored under it.
        /// </summary>
        public IApplicationCache GetApplicationCache(IUiNodeX application)
        {
            if (application == null)
            {
                return null;
            }

            if (!_applicationKeyCache.TryGetValue(application, out var key))
            {
                return null;
            }

            _applicationCache.TryGetValue(key, out var cache);

            return cache;
        }

        /// <summary>
        /// Clears only the CV data; the caches themselves stay in place.
        /// </summary>
        public void ClearComputerVisionCaches()
        {
            foreach (var cache in _applicationCache)
            {
                cache.Value.ClearCVCache();
            }
        }

        /// <summary>
        /// Returns the dictionary's live value collection, so enumerating it while caches are added
        /// or removed throws InvalidOperationException.
        /// </summary>
        public IEnumerable<IApplicationCache> GetAllApplicationCaches()
        {
            return _applicationCache.Values;
        }

        /// <summary>
        /// Checks each cache's window handle again. A changed handle or a thrown exception disposes
        /// that cache and marks its key; the other caches are refreshed. Returns false on
        /// cancellation or when the dictionary changed during the awaits. Otherwise it removes the
        /// marked keys and returns whether any cache remains. E.g. with two caches, one of whose
        /// windows closed and threw, the closed one is dropped and true is returned.
        /// </summary>
        public async Task<bool> RefreshAllApplicationCaches(bool refreshScreenshot, SelectionActivityType activityType, CancellationToken token)
        {
            var keysToRemove = new List<ApplicationKey>();
            // A snapshot, so the loop can await without enumerating the dictionary that other
            // calls may change meanwhile.
            var caches = _applicationCache.ToList();
            foreach (var pair in caches)
            {
                var cache = pair.Value;
                try
                {
                    var windowHandle = await _selectionService.GetIntAttributeAsync(cache.Application, UiNodeAttribute.WindowHandle);
                    // A different handle means the key no longer describes the window the cache's
                    // node points to.
                    if (windowHandle != pair.Key.WindowHandle)
                    {
                        keysToRemove.Add(pair.Key);
                        cache.Dispose();
                        continue;
                    }

                    await cache.RefreshAsync(refreshScreenshot, activityType, token);
                }
                catch (Exception e)
                {
                    // A failing cache is logged and dropped, so one bad window does not stop the
                    // refresh of the rest.
                    e.Trace(TraceEventType.Error);
                    keysToRemove.Add(pair.Key);
                    cache.Dispose();
                }

                // Cancellation is checked after each cache, so earlier caches may already be
                // refreshed. When it stops early, the caches already disposed are removed.
                if (token.IsCancellationRequested)
                {
                    RemoveDisposedCaches(caches, keysToRemove);
                    return false;
                }
            }

            // Compares the snapshot taken before the loop with the live dictionary, pair by pair
            // and in order. Any cache replaced or added while the awaits were pending makes them
            // differ. In that case only the disposed caches still held under their keys are
            // removed, and false is returned.
            if (!caches.SequenceEqual(_applicationCache))
            {
                RemoveDisposedCaches(caches, keysToRemove);
                // Some caches were modified during iteration; let the caller fallback to full refresh.
                return false;
            }

            // Removal waits until after the loop and the snapshot comparison, so the dictionary is
            // not changed while that comparison is still possible.
            if (keysToRemove.Count > 0)
            {
                keysToRemove.ForEach(key =>
                {
                    _applicationCache.Remove(key);
                });
            }

            // False when every cache was dropped, e.g. all windows were closed.
            return _applicationCache.Count > 0;
        }

        /// <summary>
        /// Removes a marked key only if the dictionary still holds the very instance from the
        /// snapshot, so a cache stored under the same key during the awaits is kept.
        /// </summary>
        private void RemoveDisposedCaches(List<KeyValuePair<ApplicationKey, SessionDataApplicationCache>> caches, List<ApplicationKey> keysToRemove)
        {
            foreach (var pair in caches)
            {
                if (keysToRemove.Contains(pair.Key) &&
                    _applicationCache.TryGetValue(pair.Key, out var current) && ReferenceEquals(current, pair.Value))
                {
                    _applicationCache.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// Creates the cache on demand and refreshes it, screenshot included, when it is dirty, so
        /// the returned screenshot is current. A null application gives null.
        /// </summary>
        async Task<Image> ISearchCacheProvider.GetImageAsync(IUiNodeX application, CancellationToken token)
        {
            var cache = await GetOrAddApplicationCacheAsync(application);

            if (cache == null)
            {
                return null;
            }

            if (cache.IsDirty)
            {
                await cache.RefreshAsync(refreshScreenshot: true, activityType: SelectionActivityType.Undefined, token);
            }

            return await cache.GetApplicationScreenshotAsync();
        }

        /// <summary>
        /// Creates the cache on demand and returns its native scraping result; a null application
        /// gives null.
        /// </summary>
        async Task<ScrapeResultModel> ISearchCacheProvider.GetNativeScrapeResultAsync(
            IUiNodeX application,
            CancellationToken token)
        {
            var cache = await GetOrAddApplicationCacheAsync(application);

            if (cache == null)
            {
                return null;
            }

            return await cache.GetNativeScrapingResultAsync(false, token);
        }

        /// <summary>
        /// Builds the target (IsTarget) or anchor described by the request. Validation problems
        /// come back as error responses, while a missing OwnerTarget for an anchor throws
        /// InvalidOperationException. Cancellation is checked at the start, after the regions and
        /// after the selector work, and returns null; the target built so far is disposed at the
        /// last two checks.
        /// </summary>
        public async Task<ICreateElementResponse> CreateAsync(ICreateElementRequest request, CancellationToken token)
        {
            _performanceLogger?.Start();

            if (token.IsCancellationRequested)
            {
                return null;
            }

            var appCache = request.ApplicationCache;
            var nodeX = request.NodeX;

            // Only element targets let the service infer a possibly different node; every later
            // call uses the returned nodeX.
            if (request.IsTarget && request.TargetType == TargetType.Element)
            {
                _performanceLogger?.StepStart(nameof(ISelectionService.InferUiNode));
                nodeX = await _selectionService.InferUiNode(nodeX, request.ActivityType, token);
                _performanceLogger?.StepEnd(nameof(ISelectionService.InferUiNode));
            }

            // Applied to the node before the selector and attribute queries below.
            _selectionService.SetDesignTimeTimeout(nodeX);

            _performanceLogger?.StepStart("GetSelector");

            SelectorModel selector = request.Selector;
            try
            {
                // A selector supplied in the request is used as is. A failed query becomes an
                // error response, and the step is ended on both paths so the logged step pair
                // stays closed.
                selector ??= await _selectionService.GetSelectorAsync(nodeX);
                _performanceLogger?.StepEnd("GetSelector");
            }
            catch (Exception ex)
            {
                _performanceLogger?.StepEnd("GetSelector");
                _performanceLogger?.Error?.Write(ex.ToString());
                return CreateElementResponse.FromError(string.Format(UiPath_UIAutomationNext.CouldNotGetSelector, ex.Message));
            }

            // The error text depends on whether the selector points to a remote desktop or
            // application.
            if (!_selectionService.IsValidApplication(selector))
            {
                return CreateElementResponse.FromError(
                    _selectionService.IsRemoteDesktopOrApplication(selector)
                        ? UiPath_UIAutomationNext.InvalidRemotePortableApplication
                        : UiPath_UIAutomationNext.InvalidPortableApplication);
            }

            Target target;

            // Targets become TargetAnchorable with the request's strategy, a visibility derived
            // from the activity type, and a fixed version. Anchors become a plain Target bound to
            // their owner; OwnerTarget is assigned before the null check, which then throws.
            if (request.IsTarget)
            {
                TargetAnchorable targetAnchorable = new();
                targetAnchorable.SelectionStrategy = request.Strategy;
                targetAnchorable.Visibility = request.ActivityType.IsFullSelectorOnly()
                    ? NElementVisibility.FullSelectorOnly
                    : NElementVisibility.Partial;
                targetAnchorable.Version = NTargetVersion.V20222;
                target = targetAnchorable;
            }
            else
            {
                target = new Target();
                target.OwnerTarget = request.OwnerTarget;
                if (request.OwnerTarget == null)
                {
                    throw new InvalidOperationException($"{nameof(ICreateElementRequest)}.{nameof(ICreateElementRequest.OwnerTarget)} must be set when creating an anchor");
                }
            }

            target.TargetType = request.TargetType;

            string scopeSelector;
            
            // For anchors, the owner's scope selector is compared with the anchor's own scope,
            // through their last tags in IsAnchorValidForTarget. If the owner scope cannot be
            // parsed, the check is skipped. The local is cleared afterwards, since it serves only
            // this check.
            if (!request.IsTarget)
            {
                scopeSelector = request.OwnerTarget.ScopeSelector;

                _performanceLogger?.StepStart("IsMDIChild");
                var isMDIChild = await _selectionService.IsMDIChildAsync(nodeX);
                _performanceLogger?.StepEnd("IsMDIChild");
                var scopedSelector = _selectionService.GetScopedSelector(selector, isMDIChild)?.ScopeSelector;

                if (_selectionService.TryCreateSelector(scopeSelector, out var scopeAppSelector))
                {
                    if (!IsAnchorValidForTarget(scopeAppSelector, scopedSelector))
                    {
                        return CreateElementResponse.FromError(UiPath_UIAutomationNext.InvalidAnchorTopParent);
                    }
                }

                scopeSelector = null;
            }

            // Fills PartialSelector, the scope selector and their arguments on the target.
            _performanceLogger?.StepStart("SetSelector");

            await SetSelectorAsync(nodeX, target, selector);

            _performanceLogger?.StepEnd("SetSelector");

            // A target with Undefined activity type gets its element type checked for
            // compatibility, and its activity type is inferred from that element type.
            var isActivityWeb = request.IsTarget && request.ActivityType == SelectionActivityType.Undefined;

            _performanceLogger?.StepStart("GetUIElementType");
            // The element type comes from the request first, then from the node for element
            // targets, Text for scraping, or the CV element for CV targets; other target types
            // keep the default.
            if (request.ElementType is { } elementType)
            {
                // Design provides the value.
                target.ElementType = elementType;
            }
            else if (request.TargetType == TargetType.Element)
            {
                target.ElementType = await _selectionService.GetUIElementTypeAsync(nodeX);

                // E.g. a CheckBox that does not support the Checked attribute becomes Unknown, and
                // its activity type is then derived from Unknown.
                if (isActivityWeb && !(await IsTargetElementCompatibleAsync(nodeX, target.ElementType)))
                {
                    target.ElementType = UIElementType.Unknown;
                }
            }
            else if (request.TargetType == TargetType.Scraping)
            {
                target.ElementType = UIElementType.Text;
            }
            else if (request.TargetType == TargetType.Cv)
            {
                target.ElementType = request.CvElement.UIElementType;
            }
            _performanceLogger?.StepEnd("GetUIElementType -> " + target.ElementType);

            var activityType = request.ActivityType;

            if (isActivityWeb)
            {
                activityType = target.ElementType.ToActivityType();
            }

            // Search steps depend on activity type, target type and whether this is a target; None
            // means the element cannot serve this activity.
            target.SearchSteps = _selectionService.GetSearchSteps(activityType, request.TargetType, request.IsTarget);

            if (target.SearchSteps == TargetSearchSteps.None)
            {
                return CreateElementResponse.FromError(string.Format(UiPath_UIAutomationNext.InvalidTargetElementForActivityType, activityType));
            }

            // The region comes, in order, from the request's image region, its word info, the CV
            // element (CV targets only), or the node itself. A missing node position becomes
            // Rectangle.Empty, while the client region may stay null.
            Rectangle absoluteRegion;
            Rectangle? clientRegion;

            if (request.ImageAbsoluteRegion != null)
            {
                absoluteRegion = (Rectangle)request.ImageAbsoluteRegion;
                clientRegion = request.ImageClientRegion;
            }
            else if (request.WordInfo != null)
            {
                absoluteRegion = request.WordInfo.AbsoluteRegion;
                clientRegion = request.WordInfo.ClientRegion;
            }
            else if (request.CvElement != null && target.TargetType == TargetType.Cv)
            {
                absoluteRegion = request.CvElement.AbsoluteRegion.ToRectangle();
                clientRegion = request.CvElement.ClientRegion.ToRectangle();
            }
            else
            {
                _performanceLogger?.StepStart("GetPosition");
                absoluteRegion = (await _selectionService.GetPositionAsync(nodeX)) ?? Rectangle.Empty;
                clientRegion = await _selectionService.GetClientPositionAsync(nodeX);
                _performanceLogger?.StepEnd("GetPosition");
            }

            // The target is disposed here because it will not be returned.
            if (token.IsCancellationRequested)
            {
                target.Dispose();
                return null;
            }

            // Everything in this block needs the client region. Without it, there is no
            // design-time rectangle, scale factor, image, target text or CV data.
            if (clientRegion != null)
            {
                var clientPosition = clientRegion.Value;

                target.DesignTimeRectangle = clientPosition;

                if (target is ITargetAnchorable targetAnchorable)
                {
                    targetAnchorable.DesignTimeScaleFactor = await _selectionService.GetAttributeAsync<float>(nodeX, UiNodeAttribute.ScaleFactor);
                }

                // Image recognition stores a screenshot of the client region and sets accuracy to
                // 0.8.
                if (target.IsEnabled(TargetSearchSteps.CvImageRecognition))
                {
                    target.ImageBase64 = await GetImage(appCache, clientPosition, request.TargetType);
                    target.Accuracy = 0.8;
                }

                _performanceLogger?.StepStart("SetTargetText");
                await SetTargetText(target, request, nodeX, clientPosition, token);
                _performanceLogger?.StepEnd("SetTargetText");

                _performanceLogger?.StepStart("SetComputerVisionDataAsync");
                await SetComputerVisionDataAsync(request, target, absoluteRegion, activityType, appCache, token);
                _performanceLogger?.StepEnd("SetComputerVisionDataAsync");
            }

            // Scraping targets take their native text from the word info; the argument gets an
            // empty string when that text is null.
            if (request.TargetType == TargetType.Scraping)
            {
                target.NativeText = request.WordInfo.Text;
                target.NativeTextArgument = new InArgument<string>(target.NativeText ?? string.Empty);
            }

            // Adjusts selector steps for element targets. Get Text targets whose selector already
            // carries the text lose the fuzzy step, and mouse targets lose the selector step. A
            // fuzzy selector is built only while the selector step is on, and Silverlight turns
            // that step off.
            if (request.TargetType == TargetType.Element && target.IsEnabled(TargetSearchSteps.Selector))
            {
                // Also passed negated as addFuzzyChecks, so Get Text targets never get text checks
                // added to their fuzzy selector, even when the fuzzy step stays enabled.
                var disableFuzzy = request.IsTarget && activityType == SelectionActivityType.GetText;
                if (disableFuzzy && HasTextAttribute(selector, target.Text))
                {
                    target.Disable(TargetSearchSteps.FuzzySelector);
                }

                if (request.IsTarget &&
                    (activityType == SelectionActivityType.Mouse || activityType == SelectionActivityType.MouseScroll))
                {
                    target.Disable(TargetSearchSteps.Selector);
                }

                if (target.IsEnabled(TargetSearchSteps.Selector))
                {
                    _performanceLogger?.StepStart("GetFuzzySelectorAsync");
                    target.FuzzyPartialSelector = (await GetFuzzySelectorAsync(nodeX,
                        request.TargetApplication,
                        target,
                        request.IsTarget ? activityType : SelectionActivityType.Undefined,
                        !disableFuzzy))?.ToXml(SelectorToXmlOptions.WithHierarchyOnly);
                    _performanceLogger?.StepEnd("GetFuzzySelectorAsync");

                    // The argument is created only when a fuzzy selector exists.
                    if (target.FuzzyPartialSelector != null)
                    {
                        target.FuzzySelectorArgument = new InArgument<string>(target.FuzzyPartialSelector);
                    }
                }

                // Checks the target's FuzzySelector property, not the partial string assigned
                // above.
                if (_selectionService.IsSilverlight(target.FuzzySelector))
                {
                    target.Disable(TargetSearchSteps.Selector);
                }
            }

            if (token.IsCancellationRequested)
            {
                target.Dispose();
                return null;
            }

            // Wraps the target with its node and absolute region. A CV table is attached only when
            // the CV type is Table.
            var descriptorElement = new TargetDescriptorElement(target)
            {
                NodeX = nodeX,
                Region = absoluteRegion,
            };

            if (target.CvType  == UIVisionCategoryType.Table)
            {
                descriptorElement.CvTable = request.CvElement?.TableData;
            }

            // Runs after the target text and CV text are set, because the friendly name prefers
            // them.
            descriptorElement.Element.FriendlyName = await GetFriendlyNameAsync(descriptorElement);

            // The browser URL is stored only on anchorable targets whose target application is a
            // browser.
            if (target is TargetAnchorable anchorTarget &&
                request.TargetApplication != null && request.TargetApplication.BrowserType != NBrowserType.None)
            {
                _performanceLogger?.StepStart("GetAttribute[BrowserURL]");
                anchorTarget.BrowserURL = await _selectionService.GetAttributeAsync(nodeX, UiNodeAttribute.Url);
                _performanceLogger?.StepEnd("GetAttribute[BrowserURL]");
            }
            // Returns at once unless a text method was found during SetTargetText.
            await SetTextOptionsAsync(descriptorElement, request.TargetApplication, target.ElementType, token);

            // Element targets also get select-item info (kept only when not null) or native
            // events. A failure while reading the events becomes an error response.
            if (request.IsTarget && request.TargetType == TargetType.Element)
            {
                if (activityType == SelectionActivityType.SelectItem)
                {
                    var info = await _selectionService.GetSelectItemInfoAsync(nodeX);
                    if (info != null)
                    {
                        descriptorElement.SelectItemInfo = info;
                    }
                }
                else if (activityType == SelectionActivityType.AddEventTrigger)
                {
                    try
                    {
                        descriptorElement.NativeEvents = await _selectionService.GetNativeEventsAsync(nodeX);
                    }
                    catch (Exception e)
                    {
                        return CreateElementResponse.FromError(e.Message);
                    }
                }
            }

            _performanceLogger?.Info?.Write("DONE");

            return CreateElementResponse.FromElement(descriptorElement);
        }

        /// <summary>
        /// Every target type except Image grows by 2 pixels on each side, e.g. (10,10,50,20)
        /// becomes (8,8,54,24). Rectangle is a struct, so the caller's value is unchanged. The
        /// screenshot is disposed once it has been encoded.
        /// </summary>
        public async Task<string> GetImage(IApplicationCache cache, Rectangle clientPosition, TargetType targetType)
        {
            if (targetType != TargetType.Image)
            {
                clientPosition.Inflate(2, 2); //Besides image targets, all targets need a bigger frame to highlight.
            }

            using var image = await cache.GetScreenshotAsync(clientPosition);
            return image.ToBase64();
        }

        /// <summary>
        /// Maps the element type to an activity, with overrides: an Excel input gives Click, a
        /// select item that cannot be used gives Click, and a toggle that supports Checked gives
        /// Check. Checked support is queried for every type that gets past the first two checks.
        /// </summary>
        public async Task<SelectionActivityType> InferActivityTypeAsync(ITargetDescriptorElement targetDescriptor)
        {
            var target = targetDescriptor.Element;

            if (target.ElementType == UIElementType.Input && _selectionService.IsExcel(target.FullSelector))
            {
                return SelectionActivityType.Click;
            }

            var activityType = target.ElementType.ToActivityType();

            if (activityType == SelectionActivityType.SelectItem && !targetDescriptor.IsSelectItemAvailable())
            {
                return SelectionActivityType.Click;
            }

            var isCheckable = await _selectionService.IsAttributeSupportedAsync(targetDescriptor.NodeX, UiNodeAttribute.Checked);
            if (activityType == SelectionActivityType.Toggle && isCheckable)
            {
                activityType = SelectionActivityType.Check;
            }

            return activityType;
        }

        /// <summary>
        /// Runs only with the CV feature on, and never for Image or Scraping targets. CV targets
        /// use the request's CV element. Other targets look up the cached CV result for their
        /// regions, and scraping activities never match. When no element is found, the CV step is
        /// disabled.
        /// </summary>
        private async Task SetComputerVisionDataAsync(ICreateElementRequest request, Target target, Rectangle absoluteRegion, SelectionActivityType activityType, IApplicationCache appCache, CancellationToken token)
        {
            if (!Features.EnableComputerVision)
            {
                return;
            }

            switch (target.TargetType)
            {
                case TargetType.Image:
                case TargetType.Scraping:
                    return;
                default:
                    break;
            }

            var cvResponse = request.CvElement;
            if (cvResponse == null || target.TargetType != TargetType.Cv)
            {
                var cvResult = await appCache.GetComputerVisionResultAsync(CvRefreshType.ReloadCachedResult, activityType, token);

                if (cvResult != null && request.ActivityType != SelectionActivityType.Scraping)
                {
                    cvResponse = _selectionService.GetCvElementInfo(cvResult, absoluteRegion, target.DesignTimeRectangle);
                }

                if (cvResponse == null)
                {
                    target.Disable(TargetSearchSteps.Cv);
                    return;
                }
            }

            // Only anchorable targets record the CV image scale and id.
            if (target is ITargetAnchorable targetAnchorable)
            {
                targetAnchorable.SetCvImageTelemetry(cvResponse.Scale, cvResponse.ImageId);
            }

            // For Check targets not chosen through CV, the CV step stays on only if CV also sees a
            // check box.
            if (activityType == SelectionActivityType.Check
                && request.IsTarget
                && request.TargetType != TargetType.Cv
                && cvResponse.UIElementType != UIElementType.CheckBox
                )
            {
                target.Disable(TargetSearchSteps.Cv);
                return;
            }
            else if (activityType == SelectionActivityType.GetText
                        && cvResponse.UIElementType == UIElementType.Text
                            )
            {
                // A CV text element used by Get Text is treated as a label.
                target.CvType = UIVisionCategoryType.Label;
            }
            else
                target.CvType = cvResponse.Element?.CategoryType.ToUIVisionCategoryType() ?? UIVisionCategoryType.Unknown;

            // The CV text is kept only when it is not blank and the CV type is neither Label nor
            // Image.
            if (!string.IsNullOrWhiteSpace(cvResponse.Text?.Text))
            {
                if (target.CvType != UIVisionCategoryType.Label
                    && target.CvType != UIVisionCategoryType.Image
                    )
                {
                    target.CvText = cvResponse.Text.Text;
                    target.CvTextArgument = new InArgument<string>(target.CvText ?? string.Empty);
                }
            }

            // An image element with no earlier screenshot gets one from its CV client region. That
            // region is inflated by 2 pixels, since the type passed is Cv.
            if (target.CvType == UIVisionCategoryType.Image)
            {
                if (target.ImageBase64 == null)
                {
                    target.ImageBase64 =
                        await GetImage(appCache, cvResponse.ClientRegion.ToRectangle(), targetType: TargetType.Cv);
                    target.Accuracy = 0.8;
                }
            }

            if (cvResponse.ImageId != null)
            {
                target.CVScreenId = cvResponse.ImageId;
            }

            // The element area is read from the concrete CoreElementData type and is null when
            // there is no element.
            target.CvElementArea = ((Models.CV.CoreElementData) cvResponse.Element)?.ClientRegion;
            target.CvTextArea = cvResponse.Text?.ClientRegion;

        }

        /// <summary>
        /// Sets the text only for element targets whose activity is neither Scraping nor TypeInto,
        /// and whose element type allows text. The text is formatted before it is stored, together
        /// with the method that produced it.
        /// </summary>
        private async Task SetTargetText(ITarget element, ICreateElementRequest request, IUiNodeX nodeX, Rectangle clientPosition,
            CancellationToken token)
        {
            if (request.TargetType != TargetType.Element ||
                request.ActivityType == SelectionActivityType.Scraping ||
                request.ActivityType == SelectionActivityType.TypeInto)
            {
                return;
            }

            if (!IsTextEnabledByElementType(element.ElementType))
            {
                return;
            }

            var textResult = await GetTextAsync(nodeX, request.TargetApplication, element.ElementType, clientPosition, token);
            if (textResult != null)
            {
                element.Text = TextHelper.FormatTargetText(textResult.Text);
                element.TextMethod = textResult.Method;
            }
        }

        /// <summary>
        /// Requests text with timeout 0. Native scraping is allowed only in browsers, and the
        /// filter rejects check state words for check boxes and radios. The result is copied
        /// without its native data.
        /// </summary>
        public async Task<IGetTextResult> GetTextAsync(IUiNodeX nodeX, ITargetApp targetApp, UIElementType elementType, Rectangle clientRegion, CancellationToken token)
        {
            var bt = targetApp?.BrowserType ?? NBrowserType.None;
            var textRequest = new GetTextRequest
            {
                NodeX = nodeX,
                Timeout = 0,
                IsNativeScrapingAllowed = bt != NBrowserType.None,
                BrowserType = bt,
                TextFilteringFunc = textToFilter =>
                {
                    return IsValidElementText(elementType, textToFilter);
                }
            };

            var textResult = await _selectionService.GetTextAsync(textRequest, token);

            // Clone result so the native text won't be kept
            return textResult is null ? null : new GetTextResult(textResult.Text, textResult.Words, textResult.Method);
        }

        /// <summary>
        /// Asks for the element's text by every other text method (not None, HtmlId or the current
        /// one), reusing one request with EnforcedMethod changed each time. It collects distinct,
        /// non-blank formatted texts after the current one; e.g. a second method that also returns
        /// "Save" adds nothing.
        /// </summary>
        private async Task SetTextOptionsAsync(ITargetDescriptorElement descriptorElement, ITargetApp targetApp, UIElementType elementType, CancellationToken token)
        {
            var element = descriptorElement.Element;

            if (element.TextMethod == GetTextMethod.None)
            {
                return;
            }

            var options = new List<IGetTextResult>
            {
                new GetTextResult(element.Text, null, element.TextMethod)
            };

            var bt = targetApp?.BrowserType ?? NBrowserType.None;
            var textRequest = new GetTextRequest
            {
                NodeX = descriptorElement.NodeX,
                Timeout = 0,
                IsNativeScrapingAllowed = bt != NBrowserType.None,
                BrowserType = bt,
                TextFilteringFunc = textToFilter =>
                {
                    return IsValidElementText(elementType, textToFilter);
                }
            };

            foreach (var method in Enum.GetValues(typeof(GetTextMethod))
                .OfType<GetTextMethod>()
                .Where(m => m is not GetTextMethod.None && m != element.TextMethod))
            {
                if (method != GetTextMethod.HtmlId)
                {
                    textRequest.EnforcedMethod = method;
                    var textResult = await _selectionService.GetTextAsync(textRequest, token);
                    if (!string.IsNullOrWhiteSpace(textResult?.Text))
                    {
                        var formattedText = TextHelper.FormatTargetText(textResult.Text);
                        if (!options.Any(o => o.Text == formattedText))
                        {
                            options.Add(new GetTextResult(formattedText, null, method));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the node's formatted visible inner text, or null when that text is blank; the
        /// target is read only for logging.
        /// </summary>
        private async Task<string> TryUseHtmlInnerText(IUiNodeX node, ITarget target)
        {
            var text = target.Text;
            _performanceLogger?.StepStart($"{nameof(TryUseHtmlInnerText)} current [Method={target.TextMethod}, Text={text}] - collect {UiNodeAttribute.HtmlVisibleInnerText}");

            var visibleInnerText = await _selectionService.GetAttributeAsync(node, UiNodeAttribute.HtmlVisibleInnerText);
            visibleInnerText = TextHelper.FormatTargetText(visibleInnerText);

            if (string.IsNullOrWhiteSpace(visibleInnerText))
            {
                visibleInnerText = null;
            }

            _performanceLogger?.StepEnd($"{nameof(TryUseHtmlInnerText)} - {UiNodeAttribute.HtmlVisibleInnerText}={visibleInnerText}");

            return visibleInnerText;
        }

        /// <summary>
        /// Splits the selector in one of three ways. Anchorable targets get a computed scope
        /// selector plus the remainder. Targets with an existing scope keep the tags after that
        /// scope. All others keep the whole selector. Any non-blank result also becomes
        /// FullSelectorArgument.
        /// </summary>
        private async Task SetSelectorAsync(IUiNodeX nodeX, IArgumentTarget target, SelectorModel selector)
        {
            var anchorTarget = target as ITargetAnchorable;
            if (anchorTarget != null ||
                !string.IsNullOrWhiteSpace(target.ScopeSelector))
            {
                // ScopeSelectorArgument reads target.ScopeSelector, which is the value just
                // assigned through anchorTarget on the same object.
                if (anchorTarget != null)
                {
                    _performanceLogger?.StepStart("IsMDIChild");
                    var isMDIChild = await _selectionService.IsMDIChildAsync(nodeX);
                    _performanceLogger?.StepEnd("IsMDIChild");
                    var scopedSelector = _selectionService.GetScopedSelector(selector, isMDIChild);

                    anchorTarget.ScopeSelector = scopedSelector.ScopeSelector.ToXml(SelectorToXmlOptions.WithHierarchyOnly);
                    anchorTarget.ScopeSelectorArgument = new InArgument<string>(target.ScopeSelector);

                    target.PartialSelector = scopedSelector.Selector?.ToXml(SelectorToXmlOptions.WithHierarchyOnly);
                }
                else
                {
                    // Drops as many leading tags as the scope has, e.g. a 4-tag selector under a
                    // 1-tag scope keeps the last 3 tags.
                    _selectionService.TryCreateSelector(target.ScopeSelector, out var scopeSelector);
                    SelectorModel appSelector = new SelectorModel(selector.Tags.Skip(scopeSelector.Tags.Count));

                    target.PartialSelector = appSelector.ToXml(SelectorToXmlOptions.WithHierarchyOnly);
                }
            }
            else
            {
                target.PartialSelector = selector.ToXml(SelectorToXmlOptions.WithHierarchyOnly);
            }

            if (!string.IsNullOrWhiteSpace(target.PartialSelector))
            {
                target.FullSelectorArgument = new InArgument<string>(target.PartialSelector);
            }
        }

        /// <summary>
        /// Only CheckBox (must support Checked) and SelectItem (info must exist and allow
        /// selection) can fail; other types pass.
        /// </summary>
        private async Task<bool> IsTargetElementCompatibleAsync(IUiNodeX nodeX, UIElementType type)
        {
            // If more case are to come, we may want to see if it could be handled in another way.
            if (type == UIElementType.CheckBox)
            {
                var isCheckable = await _selectionService.IsAttributeSupportedAsync(nodeX, UiNodeAttribute.Checked);
                if (!isCheckable)
                {
                    return false;
                }
            }

            if (type == UIElementType.SelectItem)
            {
                var info = await _selectionService.GetSelectItemInfoAsync(nodeX);

                if (info == null || !info.IsSelectionPossible)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Null selectors or empty tag lists pass. Otherwise the last tags must have the same tag
        /// name and Application attributes that are equal or wildcard-match in either direction.
        /// Trying both directions makes the order of the arguments irrelevant.
        /// </summary>
        internal static bool IsAnchorValidForTarget(SelectorModel targetSelector, SelectorModel anchorSelector)
        {
            if (targetSelector == null || anchorSelector == null)
            {
                return true;
            }

            if (targetSelector.Tags.Count > 0 && anchorSelector.Tags.Count > 0)
            {
                var targetLast = targetSelector.Tags.Last();
                var anchorLast = anchorSelector.Tags.Last();

                var targetApp = targetLast.GetAttribute(UiNodeAttribute.Application);
                var anchorApp = anchorLast.GetAttribute(UiNodeAttribute.Application);

                if (targetApp != anchorApp &&
                    !TextMatcher.IsWildcardMatch(targetApp, anchorApp) &&
                    !TextMatcher.IsWildcardMatch(anchorApp, targetApp))
                {
                    return false;
                }
                if (targetLast.Tag != anchorLast.Tag)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Takes the service's fuzzy form of the full selector, fills in missing relevant
        /// attributes on its last tag, and may add text checks. For Get Text it removes text-valued
        /// attributes. Finally it strips the scope's tags, and returns null when there is no fuzzy
        /// selector or it has no tags.
        /// </summary>
        private async Task<SelectorModel> GetFuzzySelectorAsync(IUiNodeX nodeX, ITargetApp targetApp, ITarget target, SelectionActivityType activityType, bool addFuzzyChecks)
        {
            var fuzzySelector = _selectionService.GetFuzzySelector(target.FullSelector);

            if (fuzzySelector == null || fuzzySelector.Tags.Count == 0)
            {
                return null;
            }

            var lastTag = fuzzySelector.Tags.Last();

            // Make sure the tag is relevant.
            foreach (var attrNode in _selectionService.GetFuzzySelectorAttributes(lastTag.Tag))
            {
                // Attributes already on the tag keep their values.
                if (lastTag.Contains(attrNode.AttributeName))
                {
                    continue;
                }

                // Values over the 1KB limit are skipped; a null value is stored as an empty
                // string.
                var attr = await _selectionService.GetAttributeAsync(nodeX, attrNode);

                if (attr?.Length > FuzzyAttributeValueLimit)
                {
                    continue;
                }

                lastTag.AddAttribute(attrNode.AttributeName, attr ?? string.Empty);
            }

            // Text checks are added only when allowed, when a text method exists, and when the
            // activity is Hover or the element is not a link, button, select item or input.
            var tryHtml = addFuzzyChecks
                && target.TextMethod != GetTextMethod.None
                && (
                    activityType == SelectionActivityType.HoverElement
                    || (
                        target.ElementType != UIElementType.Link
                        && target.ElementType != UIElementType.Button
                        && target.ElementType != UIElementType.SelectItem
                        && target.ElementType != UIElementType.Input
                    )
                )
                ;

            if (tryHtml)
            {
                var tm = target.TextMethod;
                var t = target.Text;
                // In browsers, a non-blank visible inner text replaces the text and method used
                // for the checks.
                if ((targetApp?.BrowserType ?? NBrowserType.None) != NBrowserType.None)
                {
                    var innerText = await TryUseHtmlInnerText(nodeX, target);
                    if (innerText != null)
                    {
                        tm = GetTextMethod.HtmlInnerText;
                        t = innerText;
                    }
                }
                fuzzySelector = _selectionService.AddFuzzyChecks(fuzzySelector, tm, t);
            }

            // Get Text selectors keep the names of text attributes but lose those whose value
            // matches the target's text, so a changed text still matches.
            if (activityType == SelectionActivityType.GetText && !string.IsNullOrWhiteSpace(target.Text))
            {
                var textAttributes = _selectionService.GetTextAttributes(lastTag.Tag).Select(a => a.AttributeName).ToArray();

                // For Get Text, we don't want to specify the text value in the fuzzy selector, only attribute names.
                lastTag.RemoveAttributes(a => textAttributes.Contains(a.Name, StringComparison.OrdinalIgnoreCase) && IsAttributeValueMatchingText(a.Value, target.Text));
            }

            // The fuzzy selector is made relative to the scope when that scope parses.
            if (!string.IsNullOrWhiteSpace(target.ScopeSelector) && _selectionService.TryCreateSelector(target.ScopeSelector, out var scopeAppSelector))
            {
                return new SelectorModel(
                    fuzzySelector.Tags.Skip(scopeAppSelector.Tags.Count));
            }

            return fuzzySelector;
        }

        /// <summary>
        /// Uses the text, then the native text, or the CV text for CV targets. A blank name falls
        /// back to "Checkbox" for check boxes, or to the service's friendly name otherwise, before
        /// formatting.
        /// </summary>
        private async Task<string> GetFriendlyNameAsync(ITargetDescriptorElement element)
        {
            var target = element.Element;
            var name = target.Text ?? target.NativeText;
            var elementType = target.ElementType;

            if (target.TargetType == TargetType.Cv && !target.CvText.IsNullOrEmpty())
            {
                name = target.CvText;
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                if (elementType == UIElementType.CheckBox)
                {
                    name = "Checkbox";
                }
                else
                {
                    name = await _selectionService.GetFriendlyNameAsync(element.NodeX);
                }
            }

            return FormatFriendlyName(name);
        }

        /// <summary>
        /// Any name with both '@' and '.' becomes "email". Any 16-character string that
        /// long.TryParse accepts has its first 8 characters masked, e.g. "1234567812345678" becomes
        /// "XXXXXXXX12345678".
        /// </summary>
        internal static string CleanSensitiveData(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return name;
            }

            // Simple detection of e-mail addresses.
            if (name.Contains('@') && name.Contains('.'))
            {
                return "email";
            }

            // Mask 16-digit numbers such as card numbers.
            if (name.Length == 16 && long.TryParse(name, out _))
            {
                name = "XXXXXXXX" + name.Substring(8);
            }

            return name;
        }

        /// <summary>
        /// Strips pipes and line breaks, trims, collapses spaces, shortens, masks and quotes.
        /// "\r\n" is replaced before "\n", so Windows line breaks become spaces while bare "\n" is
        /// removed. E.g. "Submit the registration form:" is 28 characters after trimming, so it
        /// keeps its first two words, "Submit the", and becomes 'Submit the'.
        /// </summary>
        internal static string FormatFriendlyName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return name;
            }

            name = name.Replace("|", string.Empty);
            name = name.Replace("\r\n", " ");
            name = name.Replace("\t", " ");
            name = name.Replace("\n", string.Empty);
            name = name.TrimStart().TrimEnd(':',' ');
            name = Regex.Replace(name, "[ ]{2,}", " ");
            // A long name with at most two words is only cut, e.g. a 35-character two-word name
            // becomes 23 characters plus an ellipsis, 24 in all.
            if (name.Length > FriendlyNameLimit)
            {
                var words = name.Split(new [] {' '}, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 2)
                {
                    name = words[0] + " " + words[1];
                }
                if (name.Length > FriendlyNameLimit)
                {
                    name = name.Remove(FriendlyNameLimit - 1) + "…";
                }
            }

            name = CleanSensitiveData(name);

            return $"'{name}'".ToSafeXaml();
        }

        /// <summary>
        /// Rejects "checked" and "unchecked" as the text of check boxes and radios, so a state is
        /// not taken as the label; all other text passes.
        /// </summary>
        private static bool IsValidElementText(UIElementType elementType, string text)
        {
            if (elementType == UIElementType.CheckBox
                || elementType == UIElementType.Radio
                )
            {
                if (CheckedText.Equals(text, StringComparison.OrdinalIgnoreCase)
                    || UncheckedText.Equals(text, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Both strings are formatted, and line breaks in the text become spaces. Blank values
        /// never match. Otherwise they match on equality, on a wildcard match, or when either
        /// contains the other, e.g. "Save file" and "Save".
        /// </summary>
        public static bool IsAttributeValueMatchingText(string value, string text)
        {
            value = TextHelper.FormatTargetText(value);
            text = TextHelper.FormatTargetText(text);

            text = Regex.Replace(text, @"(\r|\n)", " ");

            if (string.IsNullOrWhiteSpace(value) || string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            // When getting text inside Internet Explorer, the value could be the same
            // or whitespaces can be different.
            // E.g. "Option One" and "Option  One"
            //
            // In other cases, "Text to scrape" comes with leading whitespaces including \r and \n
            // E.g. "\r\n\tText to scrape"

            if (value.Equals(text))
            {
                return true;
            }

            if (TextMatcher.IsWildcardMatch(value, text))
            {
                return true;
            }

            if (value.Contains(text) || text.Contains(value))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Toolbars and icons never get target text.
        /// </summary>
        private static bool IsTextEnabledByElementType(UIElementType elementType)
        {
            return elementType != UIElementType.Toolbar && elementType != UIElementType.Icon;
        }

        /// <summary>
        /// Disposes every cache but leaves the entries in the dictionary.
        /// </summary>
        private void Cleanup()
        {
            _applicationCache.ForEach(a => a.Value.Dispose());
        }

        /// <summary>
        /// Memoized per node instance. The key pairs the node's window handle with whether its UI
        /// system name is a web subsystem.
        /// </summary>
        private async Task<ApplicationKey> GetApplicationKeyAsync(IUiNodeX application)
        {
            if (!_applicationKeyCache.TryGetValue(application, out var key))
            {
                var windowHandle = await _selectionService.GetIntAttributeAsync(application, UiNodeAttribute.WindowHandle);
                var isBrowser = UiSubsystem.IsWeb(await _selectionService.GetAttributeAsync<string>(application, UiNodeAttribute.UiSystemName));
                _applicationKeyCache[application] = key = new ApplicationKey(windowHandle, isBrowser);
            }

            return key;
        }

        /// <summary>
        /// True when the selector's last tag has a text attribute, by the service's list for that
        /// tag and compared case-insensitively, whose value matches the text. Blank text or a
        /// selector without tags gives false.
        /// </summary>
        public bool HasTextAttribute(SelectorModel selector, string text)
        {
            if (text.IsNullOrWhiteSpace())
            {
                return false;
            }

            var lastTag = selector?.Tags?.LastOrDefault();

            if (lastTag == null)
            {
                return false;
            }

            var textAttributes = _selectionService.GetTextAttributes(lastTag.Tag).Select(a => a.AttributeName).ToArray();
            return lastTag.Attributes.Any(a => textAttributes.Contains(a.Name, StringComparison.OrdinalIgnoreCase) && IsAttributeValueMatchingText(a.Value, text));
        }
        
        /// <summary>
        /// Repeated calls do nothing after the first.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            Cleanup();

            _isDisposed = true;
        }
    }
}
