/*
 * Builds screen regions for a selection's elements from driver positions, and refreshes an
 * application cache, optionally with a screenshot, before returning its application node. Region
 * building is all-or-nothing: one unusable element yields null instead of a partial list. The
 * refresh hides and later restores the caller's UI around the cache refresh only when a screenshot
 * is taken.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using Point = System.Drawing.Point;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Recorder;
using Size = System.Windows.Size;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal sealed partial class DriverDescriptorProvider : IDriverDescriptorProvider, IAdvancedAnalysisProvider
    {
        public async Task<IEnumerable<ElementRegionInfo>> GetElementsClippingRegionAsync(ISelectionContext context, bool useIdleElements)
        {
            // When useIdleElements is true, the idle elements are measured instead of the current
            // ones.
            var elements = !useIdleElements ? context.Elements : context.IdleElements;
            foreach (var element in elements)
            {
                // An element qualifies only if it is Valid and exposes a non-null NodeX; a single
                // failure aborts the whole result with null.
                if (element.Status != ElementStatus.Valid || element.Element is not IRegionUpdateableDescriptorElement { NodeX: not null } e)
                {
                    return null;
                }
                // If any node already has a clipping region from the driver, no regions are
                // computed.
                if(this._driverService.GetClippingRegion(e.NodeX) != null)
                {
                    return null;
                }
            }

            // One bulk query covers the elements that are target descriptors; the cast depends on
            // the first loop having confirmed every element has a NodeX.
            var bulkPositions = await this._driverService.GetBulkPositionAsync(elements.Select(e => e.Element).OfType<ITargetDescriptorElement>().Select(d => ((IRegionUpdateableDescriptorElement)d).NodeX), false);
            var regions = new List<ElementRegionInfo>(elements.Count);
            foreach (var element in elements)
            {
                var e = ((IRegionUpdateableDescriptorElement)element.Element).NodeX;
                // Nodes absent from the bulk result get an individual retry lookup; with 3
                // elements and 2 bulk hits, one extra call is made.
                var rect = bulkPositions.TryGetValue(e, out var r)
                    ? r
                    : await this._driverService.GetPositionWithRetryAsync(e, false, true);
                // A missing position discards regions already collected and returns null.
                if (rect == null)
                {
                    return null;
                }
                else
                {
                    regions.Add(new ElementRegionInfo(element, rect.Value));
                }
            }

            return regions;
        }

        private async Task<IUiNodeX> GetApplicationForLazySearchCacheAsync(bool nodeIsApplication,
            IUiNodeX refNode, RefreshSessionDataOptions options,
            IProgressCallback callback, IApplicationCache cache, CancellationToken token)
        {
            var noScreenshot = options.HasFlag(RefreshSessionDataOptions.NoScreenshot);
            // Application nodes pass null to the screenshot check instead of refNode; the
            // NoScreenshot flag skips the check entirely.
            var takeScreenshot = !noScreenshot && await IsSessionDataScreenshotRequiredAsync(nodeIsApplication ? null : refNode);

            // Hiding and restoring share the same condition, so each hide has a matching restore.
            if (callback != null && takeScreenshot)
            {
                await callback.HideUIIfNeededAsync();
            }
            try
            {
                await cache.RefreshAsync(takeScreenshot, this.ActivityType, token);
            }
            finally
            {
                // This restore runs even if RefreshAsync throws or is cancelled through token.
                if (callback != null && takeScreenshot)
                {
                    await callback.RestoreUIIfNeededAsync();
                }
            }

            // The cast requires the supplied cache to also implement ILazySearchCache.
            return ((ILazySearchCache)cache).Application;
        }
    }
}
