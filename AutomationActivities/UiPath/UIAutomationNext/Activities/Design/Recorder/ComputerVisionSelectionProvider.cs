using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    /// <summary>
    /// Picks the elements and words that computer vision finds on the screenshots of the
    /// applications, kept in each application's cache of the selection session.
    /// </summary>
    internal class ComputerVisionSelectionProvider : IComputerVisionSelectionProvider
    {
        public ComputerVisionSelectionProvider(IDriverAsyncService driverAsyncService, IStudioService studioService)
        {
        }

        /// <summary>
        /// Cache-only, as the pick follows the mouse: an analysis still running gives the driver's
        /// element. A computer vision element wins only when it lies inside the driver's element.
        /// </summary>
        public IElementInfo GetDriverOrComputerVisionElementAtPosition(ElementType elementType, SelectorStrategy strategy, Point point, IElementInfo driverElement, ISelectionContext context, IProgressCallback callback, IDriverDescriptorProvider provider)
        {
            var app = driverElement?.Application ?? SelectionProviderHelper.GetApplicationFromPoint(context, point);
            var node = SelectionProviderHelper.GetCachedWindow(point, app, provider);
            var cache = node == null ? null : provider.SelectionSessionData.GetApplicationCache(node);
            var cvTask = cache?.GetComputerVisionResultAsync(CvRefreshType.Init, provider.ActivityType, CancellationToken.None);
            if (cvTask == null || cvTask.Status != TaskStatus.RanToCompletion || cvTask.Result == null)
            {
                return driverElement;
            }

            var clientPoint = new Point(point.X - cache.ApplicationArea.X, point.Y - cache.ApplicationArea.Y);
            var found = GetComputerVisionElementInRegion(cvTask.Result, new Rectangle(clientPoint, new Size(1, 1)))?.CVElement;
            if (found == null || driverElement?.Element != null && !driverElement.Element.Contains(found.AbsoluteRegion))
            {
                return driverElement;
            }

            provider.Log($"ComputerVisionSelectionProvider.GetDriverOrComputerVisionElementAtPosition ::: CV element at {point}");
            return new ElementInfo(app, new ComputerVisionDescriptorElement(found), elementType, ElementStatus.Available, null);
        }

        /// <summary>
        /// Shows the analysing toast, then analyses the screenshot of every shown window of the
        /// applications; a window with no result is reported by the error message.
        /// </summary>
        public async Task<ComputerVisionRefreshResponse> EnsureCVCacheAsync(ISelectionContext context, IProgressCallback callback, ISelectionSessionData sessionData, bool forceRefresh, IDriverDescriptorProvider provider, CancellationToken token)
        {
            callback?.ShowToast(UiPath_UIAutomationNext.Analyzing);

            var refreshType = forceRefresh ? CvRefreshType.DoNotCheckCache : CvRefreshType.Init;
            var results = await LoadCachesAsync(context, sessionData, refreshType, provider.ActivityType, token);
            return new ComputerVisionRefreshResponse
            {
                TotalNumberOfElements = results.Where(r => r.Cv != null).Sum(r => r.Cv.Elements.Count),
                ErrorMessage = results.Any(r => r.Cv == null) ? UiPath_UIAutomationNext.AnalysisFailedErrorTitle : null
            };
        }

        public async Task<IEnumerable<Rectangle>> GetAllElementsAsync(ISelectionContext context, IProgressCallback callback, ISelectionSessionData sessionData, IDriverDescriptorProvider driverDescriptorProvider, CancellationToken token)
        {
            var results = await LoadCachesAsync(context, sessionData, CvRefreshType.ReloadCachedResult, driverDescriptorProvider.ActivityType, token);
            return results.Where(r => r.Cv != null).SelectMany(r => r.Cv.Elements.Select(e => e.AbsoluteRegion)).ToList();
        }

        public CvElementSelectionResult GetComputerVisionElementInRegion(CVRuntimeCache cvCache, Rectangle region) => cvCache?.GetCvElementInfo(region);

        /// <summary>
        /// Joins the words in the area, on the row of the original element, in reading order; null
        /// when the element is no target, its application has no analysis or no word is there.
        /// </summary>
        public async Task<WordInfoModel> GetTextByAreaAsync(IElementInfo original, RectangleF area, IDriverDescriptorProvider provider, CancellationToken token)
        {
            if (original.Element is not ITargetDescriptorElement target)
            {
                return null;
            }

            var cv = await GetCvAppCacheAsync(original.Application, Rectangle.Empty, null, provider, token);
            if (cv == null)
            {
                return null;
            }

            var refArea = area with { Y = target.Region.Y, Height = target.Region.Height };
            var words = cv.MergedWords.Where(w => SelectionProviderHelper.IsInArea(refArea, w.AbsoluteRegion))
                .OrderBy(w => w.AbsoluteRegion.Left)
                .ToArray();
            if (words.Length == 0)
            {
                return null;
            }

            return new WordInfoModel(string.Join(" ", words.Select(w => w.Text)))
            {
                AbsoluteRegion = words.Select(w => w.AbsoluteRegion).Aggregate(Rectangle.Union),
                ClientRegion = words.Select(w => w.ClientRegion).Aggregate(Rectangle.Union)
            };
        }

        public async Task<CVRuntimeCache> GetCvAppCacheAsync(IDescriptorElement application, Rectangle region, ISelectionContext context, IDriverDescriptorProvider driverDescriptorProvider, CancellationToken token)
        {
            var node = (application as IApplicationDescriptorElement)?.NodeX;
            if (node == null)
            {
                return null;
            }

            var cache = await driverDescriptorProvider.SelectionSessionData.GetOrAddApplicationCacheAsync(node);
            return cache == null ? null : await cache.GetComputerVisionResultAsync(CvRefreshType.Init, driverDescriptorProvider.ActivityType, token);
        }

        /// <summary>
        /// Per application, the top-most window alone when set, else every window; minimized
        /// windows and windows with no node are skipped. The analyses run together.
        /// </summary>
        private static async Task<(IApplicationCache Cache, CVRuntimeCache Cv)[]> LoadCachesAsync(ISelectionContext context, ISelectionSessionData sessionData,
            CvRefreshType refreshType, SelectionActivityType activityType, CancellationToken token)
        {
            var caches = new List<IApplicationCache>();
            foreach (var app in context.Applications.OfType<IApplicationDescriptorElement>())
            {
                if (app.ApplicationWindows == null) continue;

                var topMost = app.ApplicationWindows.TopMost;
                var windows = topMost != null ? new[] { topMost } : app.ApplicationWindows.Windows.ToArray();
                foreach (var window in windows.Where(w => !w.IsMinimized))
                {
                    var node = window.NodeX?.UiNodeX;
                    var cache = node == null ? null : await sessionData.GetOrAddApplicationCacheAsync(node);
                    if (cache != null) caches.Add(cache);
                }
            }

            return await Task.WhenAll(caches.Select(async c => (c, await c.GetComputerVisionResultAsync(refreshType, activityType, token))));
        }
    }
}
