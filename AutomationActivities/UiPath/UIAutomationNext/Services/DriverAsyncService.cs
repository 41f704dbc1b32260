using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Core.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The driver's node operations, each run on a pool thread since the driver's calls block.
    /// </summary>
    internal class DriverAsyncService : IDriverAsyncService
    {
        /// <summary>
        /// GetPositionWithRetryAsync reads at most three times with two 100 ms pauses between
        /// reads. An empty position therefore delays the answer by about 200 ms at most.
        /// </summary>
        private const int PositionRetries = 3;
        private const int PositionRetryDelayMs = 100;

        /// <summary>
        /// A node without a driver node counts as invalid rather than throwing.
        /// </summary>
        public Task<bool> IsValidAsync(IUiNodeX node) => Run(() => node.AsDriver()?.IsValid() == true);

        /// <summary>
        /// The same instance is equal without a driver call. A missing driver node on either side
        /// makes the nodes unequal.
        /// </summary>
        public Task<bool> AreEqualAsync(IUiNodeX node, IUiNodeX otherNode) =>
            Run(() => ReferenceEquals(node, otherNode) || (node.AsDriver() is { } driverNode && otherNode.AsDriver() is { } other && driverNode.IsEqual(other)));

        public Task<bool> IsBrowserAsync(IUiNodeX node) => GetValueAsync<bool>(node, UiNodeAttribute.IsBrowser);

        public async Task<bool> IsWebAsync(IUiNodeX node) => UiSubsystem.IsWeb(await GetSubsystemAsync(node));

        public Task<bool> IsMinimizedAsync(IUiNodeX node) => GetValueAsync<bool>(node, UiNodeAttribute.IsMinimized);

        /// <summary>
        /// Pages of a table are turned by the next-page link of a web page, so web tables support it.
        /// </summary>
        public Task<bool> SupportsMultipageScrapingAsync(IUiNodeX node) => IsWebAsync(node);

        /// <summary>
        /// The type comes from the executable of the top-level window's application, not from the
        /// selector as in DriverService.GetBrowserType.
        /// </summary>
        public Task<NBrowserType> GetBrowserTypeAsync(IUiNodeX node) =>
            Run(() => SelectorService.GetBrowserTypeByExe(ToValue<string>(node.AsDriver().TopParent().Get(UiNodeAttribute.Application))));

        public Task<string> GetSubsystemAsync(IUiNodeX node) => GetValueAsync<string>(node, UiNodeAttribute.UiSystemName);

        /// <summary>
        /// Unlike GetValueAsync, this does not check HasAttribute first, so a driver error for a
        /// missing attribute reaches the caller.
        /// </summary>
        public Task<T> GetAttributeAsync<T>(IUiNodeX node, UiNodeAttribute attribute) => Run(() => ToValue<T>(node.AsDriver().Get(attribute)));

        public Task<UiNodeTelemetryData> GetTelemetryDataAsync(IUiNodeX node) => Run(() =>
        {
            var driverNode = node.AsDriver();
            return driverNode == null
                ? null
                : new UiNodeTelemetryData(ToValue<string>(driverNode.Get(UiNodeAttribute.UiPathWebAutomationFramework)),
                    ToValue<string>(driverNode.Get(UiNodeAttribute.Application)), driverNode.GetTechnology().ToString());
        });

        public Task<IEnumerable<AttributeData>> GetAttributesAsync(IUiNodeX node) => Run(() =>
        {
            // The driver returns names and values as parallel arrays, and each name is paired with
            // the value at its index.
            node.AsDriver().GetAllAttributes(out var names, out var values);
            // ToArray reads the values on the pool thread; a lazy Select would read them later on
            // whichever thread enumerates the result.
            return names.Select((name, i) => new AttributeData(name, values[i])).ToArray().AsEnumerable();
        });

        public Task<T> GetValueAsync<T>(IUiNodeX node, UiNodeAttribute attribute) =>
            Run(() => node.AsDriver() is { } driverNode && driverNode.HasAttribute(attribute) ? ToValue<T>(driverNode.Get(attribute)) : default);

        /// <summary>
        /// Null instead of an error when the driver cannot compute the selector.
        /// </summary>
        public Task<string> GetSelectorSafeAsync(IUiNodeX node) => Run(() =>
        {
            try
            {
                return node.AsDriver()?.GetSelector(false);
            }
            catch (Exception e)
            {
                e.Trace("GetSelectorSafe");
                return null;
            }
        });

        /// <summary>
        /// One selector goes in with an accuracy of 0, and the first score comes out. The score is
        /// 0 when the driver returns none.
        /// </summary>
        public Task<double> GetSelectorScoreAsync(IUiNodeX node, string selector) =>
            Run(() => node.AsDriver().MatchSelectors(new[] { selector }, new[] { 0d }).FirstOrDefault());

        public Task<string> GetBrowserInnerTextAsync(IUiNodeX node, CancellationToken token) =>
            Run(() => ToValue<string>(node.AsDriver().Get(UiNodeAttribute.InnerText)), token);

        public Task<IReadOnlyDictionary<IUiNodeX, string>> GetTextAsync(IEnumerable<IUiNodeX> nodes, GetTextMethod textMethod, CancellationToken token) => Run(() =>
        {
            var attribute = GetTextAttribute(textMethod);
            var texts = new Dictionary<IUiNodeX, string>();
            foreach (var node in nodes)
            {
                // Cancellation is checked between nodes, and a cancel discards the texts read so
                // far.
                token.ThrowIfCancellationRequested();
                // A node listed twice is read again and its earlier entry is overwritten.
                texts[node] = ToValue<string>(node.AsDriver().Get(attribute));
            }

            // The cast makes Run infer the interface type. Task<T> is not covariant, so a
            // Task<Dictionary<...>> would not convert.
            return (IReadOnlyDictionary<IUiNodeX, string>)texts;
        }, token);

        /// <summary>
        /// The driver answers with the ancestors from the node up, each described in the JSON and
        /// paired by index with its node; they are handed on from the top down.
        /// </summary>
        public Task<AncestryInfo> GetAncestryInfoAsync(IUiNodeX node, IUiNodeX[] ancestors, string selectorConstraints) => Run(() =>
        {
            var nodes = node.AsDriver().GetAncestryInfoWithSelectorConstraints(ancestors?.Select(a => a.AsDriver()).ToArray(), selectorConstraints, default, out var downTopJson);
            // Missing JSON, or JSON that reads as null, gives an empty list instead of throwing.
            var infos = JsonConvert.DeserializeObject<NodeInfo[]>(downTopJson ?? "[]") ?? new NodeInfo[0];
            // Only as many entries as both the JSON and the node array hold are paired; any extra
            // infos keep no node.
            for (var i = 0; i < infos.Length && i < (nodes?.Length ?? 0); i++)
            {
                infos[i].UiNodeObj = nodes[i] as UiNode;
            }

            // For example, [node, parent, window] from the driver becomes [window, parent, node].
            return new AncestryInfo { TopDownHierarchy = Enumerable.Reverse(infos).ToArray() };
        });

        /// <summary>
        /// The selector's idx, counted from 1; 0 when the selector finds the node alone.
        /// </summary>
        public Task<int> GetNodeIdxAsync(IUiNodeX node, IUiNodeX parent, string selector, int timeout) => Run(() =>
        {
            var parentNode = parent.AsDriver();
            parentNode.timeout = timeout;
            var matches = parentNode.FindAll(UiFindScope.Descendants, selector)?.Nodes ?? new UiNode[0];
            var driverNode = node.AsDriver();
            var position = Array.FindIndex(matches, match => match.IsEqual(driverNode));
            // For example, with three matches and the node second, this gives 2. A single match
            // gives 0, and a node that is not among the matches gives -1.
            return position < 0 ? -1 : matches.Length == 1 ? 0 : position + 1;
        });

        /// <summary>
        /// Null for an element without items: it has nothing to select.
        /// </summary>
        public Task<ISelectItemInfo> GetSelectItemInfoAsync(IUiNodeX node, bool includeItems) => Run(() =>
        {
            var driverNode = node.AsDriver();
            var items = driverNode.GetAllItems(false);
            // Even without includeItems, the selected item is still read.
            return items == null || items.Length == 0 ? null : (ISelectItemInfo)new SelectItemInfo(includeItems ? items : new string[0], driverNode.GetSelectedItem(false));
        });

        public Task<Rectangle?> GetPositionAsync(IUiNodeX node) => GetPositionAsync(node, CancellationToken.None);

        public Task<Rectangle?> GetPositionAsync(IUiNodeX node, CancellationToken token) => Run(() => GetRectangle(node.AsDriver()), token);

        /// <summary>
        /// The driver gives no mouse or click offsets of its own: a region moved by them is the
        /// element's region as it is.
        /// </summary>
        public Task<Rectangle?> GetPositionAsync(IUiNodeX node, bool absolute = false, bool considerClippingRegion = false, bool includeMouseOffset = false, bool includeSimulateClickLocationOffset = false) =>
            Run(() => GetRegion(node.AsDriver(), absolute, considerClippingRegion));

        /// <summary>
        /// Positions are absolute, and nodes without a position are left out of the dictionary.
        /// </summary>
        public Task<IDictionary<IUiNodeX, Rectangle>> GetPositionAsync(IEnumerable<IUiNodeX> nodes, CancellationToken token) =>
            Run(() => (IDictionary<IUiNodeX, Rectangle>)GetPositions(nodes, true, token), token);

        public Task<Rectangle?> GetClientPositionAsync(IUiNodeX node) => Run(() => GetRegion(node.AsDriver(), false, false));

        /// <summary>
        /// Null when the node has no driver node.
        /// </summary>
        public Rectangle? GetClippingRegion(IUiNodeX node) => node.AsDriver()?.clippingRegion is { } region
            ? DriverService.ToRectangle(region)
            : null;

        public Task<int?> GetProcessIdAsync(IUiNodeX node) => Run(() => node.AsDriver()?.GetProcessID());

        public async Task<Rectangle?> GetPositionWithRetryAsync(IUiNodeX node, bool absolute, bool considerClippingRegion)
        {
            for (var attempt = 1; ; attempt++)
            {
                var position = await GetPositionAsync(node, absolute, considerClippingRegion);
                // A non-empty position is returned at once. After the third read, the position is
                // returned as it is, even when null or empty.
                if (position is { IsEmpty: false } || attempt == PositionRetries)
                {
                    return position;
                }

                await Task.Delay(PositionRetryDelayMs);
            }
        }

        public Task<IReadOnlyDictionary<IUiNodeX, Rectangle>> GetBulkPositionAsync(IEnumerable<IUiNodeX> nodes, bool absolute) =>
            Run(() => (IReadOnlyDictionary<IUiNodeX, Rectangle>)GetPositions(nodes, absolute, CancellationToken.None));

        /// <summary>
        /// The search starts at the driver's desktop, waiting up to the request's timeout.
        /// </summary>
        public Task<IUiNodeX> FindNodeAsync(FindBySelectorRequest request, CancellationToken token) => Run(() =>
        {
            var desktop = DriverService.Desktop();
            // The timeout stays on this desktop copy and does not reach other searches.
            desktop.timeout = request.Timeout;
            var found = desktop.FindFirst(UiFindScope.Descendants, request.Selector)?.Nodes.FirstOrDefault();
            // The ready wait runs only on a found node and only when a level is asked for. A null
            // result stays null through Wrap.
            return DriverService.Wrap(found != null && request.WaitForReady != NWaitForReady.None ? found.WaitForReady(DriverService.ToDriver(request.WaitForReady)) : found);
        }, token);

        public Task<IUiNodeX> GetParentAsync(IUiNodeX node) => Run(() => DriverService.Wrap(node.AsDriver().Parent()));

        public Task<IUiNodeX> GetTopParentAsync(IUiNodeX node) => Run(() => DriverService.Wrap(node.AsDriver().TopParent()));

        public Task<IUiNodeX> GetFrameParentAsync(IUiNodeX node) => Run(() => DriverService.Wrap(node.AsDriver().FrameParent()));

        /// <summary>
        /// The browser of a web element is its top-level window.
        /// </summary>
        public Task<IUiNodeX> GetBrowserNodeAsync(IUiNodeX node) => GetTopParentAsync(node);

        /// <summary>
        /// The driver's wait failing (its timeout passed) means the page did not become ready.
        /// </summary>
        public Task<IUiNodeX> GetWaitForReadyNodeAsync(IUiNodeX node) => Run(() =>
        {
            try
            {
                return DriverService.Wrap(node.AsDriver().WaitForReady(DriverService.ToDriver(NWaitForReady.Complete)));
            }
            catch (COMException e)
            {
                e.Trace("GetWaitForReadyNode");
                return null;
            }
        });

        /// <summary>
        /// The purpose and the strategy have the driver's values (see <see cref="SelectorStrategy"/>).
        /// </summary>
        public Task<IUiNodeX> FromRelativePositionAsync(IUiNodeX root, int x, int y, SelectionElementPurpose purpose = SelectionElementPurpose.Default, SelectorStrategy strategy = SelectorStrategy.Default) => Run(() =>
        {
            var rootNode = root.AsDriver();
            // The enums are converted by number, so their values must match the driver's.
            rootNode.strategy = (UiSelectorStrategy)(int)strategy;
            return DriverService.Wrap(rootNode.FromRelativePoint(x, y, default(UiRelativeTo), (UiElementPurpose)(int)purpose));
        });

        public Task<IUiNodeX> FindFirstDescendantAsync(IUiNodeX parent, string selector, bool shadowhostId) =>
            Run(() => DriverService.Wrap(parent.AsDriver().FindFirst(UiFindScope.Descendants, selector)?.Nodes.FirstOrDefault()));

        /// <summary>
        /// No match leaves the matches null; with dynamic matching, the elements most like the
        /// selector are then the closest matches, scored as the driver matches them to it.
        /// </summary>
        public Task<FindFirstResult> FindFirstAsync(IUiNodeX parent, string partialSelector, NWaitForReady waitForReady,
            bool enableDynamicMatchingWhenSelectorBecomeInvalid, int cacheRetentionTime, CancellationToken token) => Run(() =>
        {
            var parentNode = parent.AsDriver();
            if (waitForReady != NWaitForReady.None)
            {
                // The wait is on the parent, before the search, so the search sees the loaded
                // page.
                parentNode.WaitForReady(DriverService.ToDriver(waitForReady));
            }

            var found = parentNode.FindFirst(UiFindScope.Descendants, partialSelector)?.Nodes;
            // A driver result of null keeps Matches null, while an empty array gives empty
            // Matches. Exact matches score 1.
            if (found is { Length: > 0 } || !enableDynamicMatchingWhenSelectorBecomeInvalid)
            {
                return new FindFirstResult { Matches = found?.Select(n => ToElementMatch(n, 1)).ToArray() };
            }

            var closest = parentNode.FindSimilarElements(UiFindScope.Descendants, partialSelector, 0, 0)?.Nodes ?? new UiNode[0];
            return new FindFirstResult
            {
                ClosestMatches = closest.Select(n => ToElementMatch(n, n.MatchSelectors(new[] { partialSelector }, new[] { 0d }).FirstOrDefault())).ToArray()
            };
        }, token);

        public Task<IReadOnlyList<IUiNodeX>> GetDescendantsAsync(IUiNodeX parent, string selector, int timeout, CancellationToken token) => Run(() =>
        {
            var parentNode = parent.AsDriver();
            parentNode.timeout = timeout;
            // This cast has the same reason as in GetTextAsync: it makes Run infer the interface
            // type.
            return (IReadOnlyList<IUiNodeX>)(parentNode.FindAll(UiFindScope.Descendants, selector)?.Nodes ?? new UiNode[0]).Select(DriverService.Wrap).ToList();
        }, token);

        /// <summary>
        /// An exact selector's matches score 1: the first one, or all when it asks for all; a fuzzy
        /// selector's similar elements score as the driver matches them to it.
        /// </summary>
        public Task<IDictionary<ISelectorData, UiNodeMatchesResponse>> MultiFindAsync(IUiNodeX parent, ISelectorData[] selectors,
            NWaitForReady waitForReady, NElementVisibility visibility, int timeout = 0, CancellationToken token = default) => Run(() =>
        {
            var parentNode = parent.AsDriver();
            // The timeout is set before the ready wait and the searches, so it applies to both.
            parentNode.timeout = timeout;
            if (waitForReady != NWaitForReady.None)
            {
                parentNode.WaitForReady(DriverService.ToDriver(waitForReady));
            }

            var results = new Dictionary<ISelectorData, UiNodeMatchesResponse>();
            foreach (var selector in selectors)
            {
                // A cancel throws and discards the matches gathered so far.
                token.ThrowIfCancellationRequested();
                // The same selector object listed twice keeps one entry, the later one.
                results[selector] = new UiNodeMatchesResponse { Matches = FindMatches(parentNode, selector) };
            }

            return (IDictionary<ISelectorData, UiNodeMatchesResponse>)results;
        }, token);

        public Task BringIntoViewAsync(IUiNodeX node) => Run(() => node.AsDriver().BringIntoView());

        /// <summary>
        /// Brings the node's window to the front; a failure is traced, not thrown.
        /// </summary>
        public Task ToForegroundSafeAsync(IUiNodeX node, int timeout, CancellationToken token) => Run(() =>
        {
            try
            {
                var window = node.AsDriver().TopParent();
                // The timeout is set on the window node that receives the focus, not on the given
                // node.
                window.timeout = timeout;
                return window.SetFocus();
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                e.Trace("ToForegroundSafe");
                return null;
            }
        }, token);

        /// <summary>
        /// A copy of the node clipped to the region, which is relative to the node.
        /// </summary>
        public IUiNodeX Clone(IUiNodeX node, Rectangle region)
        {
            var clone = node.AsDriver().Clone();
            // The region is set on the clone, so the given node's driver node keeps its own
            // region.
            DriverService.SetClippingRegion(clone, region);
            return DriverService.Wrap(clone);
        }

        public string SerializeNode(IUiNodeX node) => node.GetId();

        private static IUiNodeElementMatch ToElementMatch(UiNode node, double score) =>
            new UiNodeElementMatch(DriverService.Wrap(node), GetRectangle(node) ?? Rectangle.Empty, score);

        private static IUiNodeXMatch[] FindMatches(UiNode parent, ISelectorData selector)
        {
            if (selector is IFuzzySelectorData fuzzy)
            {
                // Only FuzzySelectorData carries a result limit; other fuzzy selector data pass 0.
                var maxResults = (fuzzy as FuzzySelectorData)?.MaxResults ?? 0;
                var similar = parent.FindSimilarElements(UiFindScope.Descendants, fuzzy.Selector, fuzzy.Accuracy, maxResults)?.Nodes ?? new UiNode[0];
                // Each similar element is scored with the same accuracy that was used to find it.
                return similar.Select(n => (IUiNodeXMatch)new UiNodeXMatch(DriverService.Wrap(n), n.MatchSelectors(new[] { fuzzy.Selector }, new[] { fuzzy.Accuracy }).FirstOrDefault())).ToArray();
            }

            // FindAll is used only when PartialSelectorData asks for all matches. Every other
            // exact selector gets at most the first match.
            var found = (selector as PartialSelectorData)?.FindAll == true
                ? parent.FindAll(UiFindScope.Descendants, selector.Selector)
                : parent.FindFirst(UiFindScope.Descendants, selector.Selector);
            return (found?.Nodes ?? new UiNode[0]).Select(n => (IUiNodeXMatch)new UiNodeXMatch(DriverService.Wrap(n), 1)).ToArray();
        }

        /// <summary>
        /// The token only keeps a call from starting. A running call stops only where it checks the
        /// token itself.
        /// </summary>
        private static Task<T> Run<T>(Func<T> call, CancellationToken token = default) => Task.Run(call, token);

        /// <summary>
        /// Any method not listed here reads the plain Text attribute.
        /// </summary>
        private static string GetTextAttribute(GetTextMethod method) => method switch
        {
            GetTextMethod.FullText or GetTextMethod.Full => UiNodeAttribute.FullText,
            GetTextMethod.Visible => UiNodeAttribute.HtmlVisibleInnerText,
            GetTextMethod.InnerText or GetTextMethod.HtmlInnerText => UiNodeAttribute.InnerText,
            GetTextMethod.HtmlId => UiNodeAttribute.Id,
            GetTextMethod.Accessibility or GetTextMethod.AccessibilityAPI => UiNodeAttribute.ActiveAccessibilityName,
            _ => UiNodeAttribute.Text
        };

        /// <summary>
        /// The node's screen rectangle from its position attributes; null without a node.
        /// </summary>
        private static Rectangle? GetRectangle(UiNode node) => node == null
            ? null
            : new Rectangle(ToValue<int>(node.Get("x")), ToValue<int>(node.Get("y")), ToValue<int>(node.Get("width")), ToValue<int>(node.Get("height")));

        /// <summary>
        /// On the screen, or relative to the node's top-level window; within the node's clipping
        /// region, which is relative to the node, when asked and the node has one (an empty one is none, as for the synchronous service).
        /// </summary>
        private Rectangle? GetRegion(UiNode node, bool absolute, bool considerClippingRegion)
        {
            if (GetRectangle(node) is not { } region)
            {
                return null;
            }

            if (considerClippingRegion)
            {
                region = DriverService.ClipToRegion(region, node);
            }

            // When the window has no position, the region stays in screen coordinates.
            if (!absolute && GetRectangle(node.TopParent()) is { } window)
            {
                // For example, a node at (500, 300) in a window at (100, 50) is placed at (400,
                // 250).
                region.Offset(-window.X, -window.Y);
            }

            return region;
        }

        private Dictionary<IUiNodeX, Rectangle> GetPositions(IEnumerable<IUiNodeX> nodes, bool absolute, CancellationToken token)
        {
            var positions = new Dictionary<IUiNodeX, Rectangle>();
            foreach (var node in nodes)
            {
                token.ThrowIfCancellationRequested();
                // The clipping region is never applied here. Nodes without a region are left out,
                // and a repeated node overwrites its entry.
                if (GetRegion(node.AsDriver(), absolute, false) is { } region)
                {
                    positions[node] = region;
                }
            }

            return positions;
        }

        /// <summary>
        /// Empty text gives the type's default for every T, so a string comes back null.
        /// ConvertValue alone would hand back "" for a string.
        /// </summary>
        private static T ToValue<T>(object value) => value is string { Length: 0 } ? default : DriverService.ConvertValue<T>(value);
    }
}
