/*
 * Provides hit-testing against semantic element caches built for web application windows.
 * EnsureSemanticCacheAsync loads or refreshes those caches for the windows of every application in
 * the selection context and reports the first error found. GetElementAtPosition works
 * synchronously, using only cached windows and cached semantic data. It returns null when no
 * window or cache is ready yet. It returns an empty element info when the cache is ready but no
 * input or text element lies under the point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities;
using UiPath.Semantic.Activities.Models;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class SemanticSelectionProvider : ISemanticSelectionProvider
    {
        private readonly IDriverAsyncService _driverAsyncService;

        public SemanticSelectionProvider(IDriverAsyncService driverAsyncService)
        {
            _driverAsyncService = driverAsyncService;
        }

        public IElementInfo GetElementAtPosition(ElementType elementType, Point point, ISelectionContext context, IProgressCallback callback, IDriverDescriptorProvider provider)
        {
            // With no applications in the context there is nothing to hit-test, so the lookup
            // stops at once.
            if (context.Applications.Count == 0) return null;

            var appDescriptor = SelectionProviderHelper.GetApplicationFromPoint(context, point);
            var node = SelectionProviderHelper.GetCachedWindow(point, appDescriptor, provider); // get only from cache, no web calls!
            if (node == null)
            {
                provider.Log("SemanticSelectionProvider.GetElementAtPosition ::: NO window node");
                return null;
            }

            // The window node is the key for the per-application cache in the session data.
            var cache = provider.SelectionSessionData.GetApplicationCache(node);
            if (cache == null)
            {
                // The cache key is created fire-and-forget, and only when the point is inside the
                // application's region. This call still returns null, but a later call for the
                // same window may find a cache.
                if (appDescriptor is IApplicationDescriptorElement appDescriptorCasted &&
                    appDescriptorCasted.Region.Contains(point))
                {
                    provider.SelectionSessionData.EnsureCacheKeyAsync(node).DoNotAwait();
                }

                provider.Log("SemanticSelectionProvider.GetElementAtPosition ::: NO app cache");
                return null;
            }

            if (cache.SemanticCache == null)
            {
                provider.Log("SemanticSelectionProvider.GetElementAtPosition ::: NO semantic cache");
                return null;
            }

            if (!TryGetElementAtPosition(elementType, point, cache, out var element))
            {
                provider.Log("SemanticSelectionProvider.GetElementAtPosition ::: NO semantic element at point");
                // An element info with null application and descriptor tells the caller that the
                // cache is ready but holds no element of this type here, which differs from a null
                // return.
                return new ElementInfo(null, null, elementType, ElementStatus.Available, null);
            }

            provider.Log($"SemanticSelectionProvider.GetElementAtPosition ::: OK with elementType={elementType}");
            var descriptor = GetSemanticDescriptorElement(element);
            return new ElementInfo(appDescriptor, descriptor, elementType, ElementStatus.Available, null);
        }

        public async Task<SemanticRefreshResult> EnsureSemanticCacheAsync(
            ISelectionContext context,
            IProgressCallback callback,
            ISelectionSessionData sessionData,
            bool forceRefresh,
            IDriverDescriptorProvider provider,
            CancellationToken token)
        {
            callback?.ShowToast(UiPath_UIAutomationNext.Analyzing);

            // The toast is shown before loading so the user sees feedback while the caches are
            // built.
            var caches = await LoadSemanticCachesAsync(context, sessionData, forceRefresh, token);
            // Only the first non-blank error message is reported and the rest are dropped. The
            // cache?. guard matters because an application cache may hold no semantic cache.
            var errorMessage = caches.FirstOrDefault(cache => !string.IsNullOrWhiteSpace(cache?.ErrorMessage))?.ErrorMessage;

            return new SemanticRefreshResult
            {
                ErrorMessage = errorMessage,
            };
        }

        private async Task<ISemanticCache[]> LoadSemanticCachesAsync(ISelectionContext context, ISelectionSessionData sessionData, bool refresh, CancellationToken token)
        {
            var cachesToRefresh = new List<IApplicationCache>();

            foreach (var app in context.Applications.OfType<IApplicationDescriptorElement>())
            {
                // For each application, only the top-most window is used when one is recorded;
                // otherwise every stored window is used.
                if (app.ApplicationWindows == null) continue;

                var windows = new List<IApplicationWindow>();
                var topMost = app.ApplicationWindows.TopMost;
                if (topMost != null) windows.Add(topMost);
                else windows.AddRange(app.ApplicationWindows.Windows);


                foreach (var window in windows)
                {
                    if (window.IsMinimized) continue;

                    var node = window.NodeX?.UiNodeX;
                    if (node == null) continue;

                    // Only web windows get an application cache, so other window types contribute
                    // nothing to the returned array.
                    if (await _driverAsyncService.IsWebAsync(node))
                    {
                        var cache = await sessionData.GetOrAddApplicationCacheAsync(node);
                        if (cache != null) cachesToRefresh.Add(cache);
                    }
                }
            }

            // All refreshes run in parallel, and the method resumes only after every one has
            // finished.
            if (cachesToRefresh.Count != 0)
                await Task.WhenAll(cachesToRefresh.Select(c => c.GetSemanticResultAsync(refresh, token)));

            return cachesToRefresh.Select(cache => cache.SemanticCache).ToArray();
        }

        private static IDriverDescriptorElement GetSemanticDescriptorElement(ISemanticElement element)
        {
            return new SemanticDescriptorElement(element);
        }

        /// <summary>
        /// Only Input and Text are handled; any other element type leaves element null and returns
        /// false.
        /// </summary>
        private static bool TryGetElementAtPosition(ElementType elementType, Point point, IApplicationCache applicationCache, out ISemanticElement element)
        {
            element = null;
            if (applicationCache.SemanticCache?.Elements == null) return false;

            if (elementType == ElementType.Input)
            {
                // Hit-testing uses HighlightRegion, but ranking uses the smaller Region area, so a
                // nested element beats its container. For example, with areas 8000 and 120000 both
                // containing the point, the 8000 element is chosen.
                element = applicationCache.SemanticCache.InputElements
                    .Where(e => e.HighlightRegion.Contains(point))
                    .OrderBy(e => e.Region.Area())
                    .FirstOrDefault();
            }
            else if (elementType == ElementType.Text)
            {
                element = applicationCache.SemanticCache.TextElements
                    .Where(e => e.HighlightRegion.Contains(point))
                    .OrderBy(e => e.Region.Area())
                    .FirstOrDefault();
            }

            return element != null;
        }
    }
}
