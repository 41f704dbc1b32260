/*
 * Answers screen queries about one application during element selection. It reads the application
 * node and area from the application cache, finds nodes at points, parents and descendants through
 * the driver and selection services, and returns each node with its region in both screen and
 * client coordinates. Client coordinates are screen coordinates minus the origin of the
 * application area, so every result depends on the cache holding the current area. OCR scraping of
 * a region is passed straight to the cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core.Activities.Anchor2.Helpers;
using UiPath.Shared.Recorder.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    internal class ApplicationScrapeProvider : IApplicationScrapeProvider
    {
        /// <summary>
        /// Limits for the parent climb: a parent up to three times the target's height keeps the
        /// climb going freely. Otherwise the climb stops once two parents have been taken.
        /// </summary>
        private const int TreeMaxParentHeight = 3;
        private const int TreeMaxHeight = 2;

        private readonly IApplicationCache _applicationCache;
        private readonly IDriverSelectionProvider _selectionProvider;
        private readonly ISelectionService _selectionService;
        private readonly SelectorStrategy _strategy;

        /// <summary>
        /// Window handles that the hit test skips. When null, no list is sent.
        /// </summary>
        private readonly IntPtr[] _ignoredWindowHandles;

        public ApplicationScrapeProvider(IApplicationCache applicationCache, IDriverSelectionProvider selectionProvider, ISelectionService selectionService, SelectorStrategy strategy, IntPtr[] ignoredWindowHandles)
        {
            _applicationCache = applicationCache;
            _selectionProvider = selectionProvider;
            _selectionService = selectionService;
            _strategy = strategy;
            _ignoredWindowHandles = ignoredWindowHandles;
        }

        public IUiNodeX Application => _applicationCache.Application;

        public Rectangle ApplicationArea => _applicationCache.ApplicationArea;

        public Task<ScrapeResultModel> ScrapeAsync(Rectangle clientRegion)
        {
            return _applicationCache.ScrapeAsync(clientRegion);
        }

        public IUiNodeXWithPosition GetNodeFromClientPointAsync(int x, int y, CancellationToken token)
        {
            // Client coordinates are turned into screen coordinates. With the area at (100,50),
            // the client point (10,20) becomes (110,70).
            var absoluteX = ApplicationArea.X + x;
            var absoluteY = ApplicationArea.Y + y;
            var point = new Point(absoluteX, absoluteY);

            var request = new NodeAtPositionRequest
            {
                Point = point,
                Strategy = _strategy,
                IgnoredWindowsHandles = _ignoredWindowHandles?.Select(h => h.ToInt32()).ToArray()
            };

            // No hit gives null. A hit whose node has no position also gives null, through
            // GetWithPosition.
            var nodeX = _selectionProvider.GetNodeAtPosition(request, token)?.Node;
            if (nodeX == null)
            {
                return null;
            }

            return GetWithPosition(nodeX);
        }

        public IUiNodeXWithPosition GetParentNode(IUiNodeX nodeX)
        {
            var parentNodeX = _selectionService.GetParent(nodeX);
            if (parentNodeX == null)
            {
                return null;
            }

            return GetWithPosition(parentNodeX);
        }

        public Task<IEnumerable<IUiNodeXWithPosition>> GetNodesByPartialSelectorAsync(string partialSelector, TimeoutToken timeoutToken)
        {
            // Searches the whole application below its root node, with a single selector.
            return GetNodesByPartialSelectorAsyncInternal(Application, new[] { partialSelector }, timeoutToken);
        }

        public Task<IEnumerable<IUiNodeXWithPosition>> GetNodesByPartialSelectorAsync(IUiNodeX target, int parentLevel, IEnumerable<string> partialSelectors, TimeoutToken timeoutToken)
        {
            // parentPos can be null when the target has no position, and the overlap test below
            // is then skipped.
            var parentPos = GetWithPosition(target);
            // parentNode ends as the node searched under. parentLevel caps how many parents may be
            // taken, and height counts those taken.
            var parentNode = target;
            var height = 0;
            while (parentLevel > 0)
            {
                var item = _selectionService.GetParent(parentNode);
                if (item == null)
                {
                    break;
                }

                var elementType = _selectionService.GetUIElementType(item);

                // stop at containers for performance sake
                if (elementType == UIElementType.List || elementType == UIElementType.TabPageContainer)
                {
                    // The list or tab container itself is not taken; the search stays under the
                    // last node reached.
                    break;
                }

                parentNode = item;
                parentLevel--;
                height++;

                // stop immediately at the following elements
                if (elementType == UIElementType.Container
                    || elementType == UIElementType.ListItem
                    || elementType == UIElementType.TableRow
                    || elementType == UIElementType.Toolbar
                    || elementType == UIElementType.TabPage)
                {
                    // A parent of these types is taken, and then the climb ends.
                    break;
                }

                // keep climbing while the parent overlaps the target and is not much taller,
                // otherwise stop after a maximum of 2 parents
                var itemPos = GetWithPosition(item);
                // Overlaps measures the share of the parent's area that lies inside the target. A
                // target of 100x20 under a parent of 100x30 gives 2000/3000, about 0.67, and 30 is
                // within 3x20=60. The climb therefore continues past the two-parent limit, and
                // only parentLevel or the type checks end it.
                if (itemPos != null && parentPos != null && itemPos.AbsoluteRegion.Overlaps(parentPos.AbsoluteRegion, ratio: 0.5))
                {
                    var sameHeight = itemPos.AbsoluteRegion.Height <= (parentPos.AbsoluteRegion.Height * TreeMaxParentHeight);
                    if (sameHeight)
                    {
                        continue;
                    }
                }

                // Reached when the parent fails the overlap or height test. For example, with
                // parentLevel 5 and no such parents, the climb ends at the second parent.
                if (height >= TreeMaxHeight)
                {
                    break;
                }
            }

            return GetNodesByPartialSelectorAsyncInternal(parentNode, partialSelectors, timeoutToken);
        }

        private async Task<IEnumerable<IUiNodeXWithPosition>> GetNodesByPartialSelectorAsyncInternal(IUiNodeX parent, IEnumerable<string> partialSelectors, TimeoutToken timeoutToken)
        {
            var token = timeoutToken.CancellationToken;
            if (parent == null)
            {
                return null;
            }

            List<IUiNodeX> children = null;
            try
            {
                // Results from all selectors are joined in order, so a node matched by two
                // selectors appears twice.
                foreach (var partialSelector in partialSelectors)
                {
                    // A null result or an empty one adds nothing.
                    var descendants = (await _selectionService.GetDescendantsAsync(parent, partialSelector, token))?.AsReadOnlyCollection();
                    if (descendants?.Count > 0)
                    {
                        if (children == null)
                        {
                            children = descendants.ToList();
                        }
                        else
                        {
                            children.AddRange(descendants);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failing query is traced and swallowed; the nodes already gathered are still
                // used.
                ex.Trace();
            }

            // A cancelled search gives null, even when some nodes were found.
            if (token.IsCancellationRequested)
            {
                return null;
            }

            if (children == null || children.Count == 0)
            {
                return null;
            }

            var result = new List<IUiNodeXWithPosition>();
            foreach (var child in children)
            {
                // Nodes without a readable position are left out of the result.
                var withPosition = GetWithPosition(child);

                if (withPosition != null)
                {
                    result.Add(withPosition);
                }
            }

            return result;
        }

        private IUiNodeXWithPosition GetWithPosition(IUiNodeX node)
        {
            // The design-time timeout is set on the node before its position is read.
            _selectionService.SetDesignTimeTimeout(node);
            var absoluteRegion = _selectionService.GetPositionSlim(node);
            if (absoluteRegion == null || absoluteRegion == Rectangle.Empty)
            {
                return null;
            }

            var applicationArea = ApplicationArea;
            var offset = new Point(-applicationArea.Location.X, -applicationArea.Location.Y);

            var ret = absoluteRegion.Value;
            // Rectangle is a struct, so only the copy moves and AbsoluteRegion keeps the screen
            // value. With the area at (100,50), a node at (130,80,40,20) gets the client region
            // (30,30,40,20).
            ret.Offset(offset);
            return new UiNodeXWithPosition(node) { AbsoluteRegion = absoluteRegion.Value, ClientRegion = ret };
        }
    }
}
