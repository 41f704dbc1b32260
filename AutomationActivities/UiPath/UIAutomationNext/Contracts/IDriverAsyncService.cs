using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The automation driver's queries and actions on UI elements, run off the calling thread.
    /// </summary>
    internal interface IDriverAsyncService
    {
        Task<bool> IsValidAsync(IUiNodeX node);

        Task<bool> AreEqualAsync(IUiNodeX node, IUiNodeX otherNode);

        Task<bool> IsBrowserAsync(IUiNodeX node);

        Task<bool> IsWebAsync(IUiNodeX node);

        Task<bool> IsMinimizedAsync(IUiNodeX node);

        Task<bool> SupportsMultipageScrapingAsync(IUiNodeX node);

        Task<NBrowserType> GetBrowserTypeAsync(IUiNodeX node);

        /// <summary>
        /// The name of the node's subsystem, one of <see cref="UiSubsystem"/>'s names.
        /// </summary>
        Task<string> GetSubsystemAsync(IUiNodeX node);

        Task<T> GetAttributeAsync<T>(IUiNodeX node, UiNodeAttribute attribute);

        /// <summary>
        /// The element's telemetry data; null when the driver tells none.
        /// </summary>
        Task<UiPath.UIAutomationNext.Models.UiNodeTelemetryData> GetTelemetryDataAsync(IUiNodeX node);

        /// <summary>Every attribute the driver reads on the element, with its value.</summary>
        Task<IEnumerable<AttributeData>> GetAttributesAsync(IUiNodeX node);

        /// <summary>
        /// Like <see cref="GetAttributeAsync{T}"/>, but the default of T instead of an error when the node has no such attribute.
        /// </summary>
        Task<T> GetValueAsync<T>(IUiNodeX node, UiNodeAttribute attribute);

        Task<string> GetSelectorSafeAsync(IUiNodeX node);

        /// <summary>
        /// How well the node's selector matches the given one, from 0 to 1.
        /// </summary>
        Task<double> GetSelectorScoreAsync(IUiNodeX node, string selector);

        Task<string> GetBrowserInnerTextAsync(IUiNodeX node, CancellationToken token);

        Task<IReadOnlyDictionary<IUiNodeX, string>> GetTextAsync(IEnumerable<IUiNodeX> nodes, GetTextMethod textMethod, CancellationToken token);

        /// <summary>
        /// The parents of the node from the top-level window down, within the given ancestors and the
        /// selector that constrains them.
        /// </summary>
        Task<UiPath.Core.Activities.AncestryInfo> GetAncestryInfoAsync(IUiNodeX node, IUiNodeX[] ancestors, string selectorConstraints);

        /// <summary>
        /// The index that the selector gives the node among the elements it finds below the parent,
        /// within the timeout in milliseconds; negative when the selector does not find the node.
        /// </summary>
        Task<int> GetNodeIdxAsync(IUiNodeX node, IUiNodeX parent, string selector, int timeout);

        Task<ISelectItemInfo> GetSelectItemInfoAsync(IUiNodeX node, bool includeItems);

        Task<Rectangle?> GetPositionAsync(IUiNodeX node);

        Task<Rectangle?> GetPositionAsync(IUiNodeX node, CancellationToken token);

        /// <summary>
        /// The node's region: on the screen or in its window, within the clipping region or not,
        /// moved by the mouse offset and by the simulated click location when asked.
        /// </summary>
        Task<Rectangle?> GetPositionAsync(IUiNodeX node, bool absolute = false, bool considerClippingRegion = false, bool includeMouseOffset = false, bool includeSimulateClickLocationOffset = false);

        Task<IDictionary<IUiNodeX, Rectangle>> GetPositionAsync(IEnumerable<IUiNodeX> nodes, CancellationToken token);

        Task<Rectangle?> GetClientPositionAsync(IUiNodeX node);

        /// <summary>
        /// The region the node is clipped to; null when it is not clipped.
        /// </summary>
        Rectangle? GetClippingRegion(IUiNodeX node);

        Task<int?> GetProcessIdAsync(IUiNodeX node);

        Task<Rectangle?> GetPositionWithRetryAsync(IUiNodeX node, bool absolute, bool considerClippingRegion);

        Task<IReadOnlyDictionary<IUiNodeX, Rectangle>> GetBulkPositionAsync(IEnumerable<IUiNodeX> nodes, bool absolute);

        /// <summary>
        /// The first element that the request's selector finds, waited for as the request says;
        /// null when none is found in its time.
        /// </summary>
        Task<IUiNodeX> FindNodeAsync(FindBySelectorRequest request, CancellationToken token);

        Task<IUiNodeX> GetParentAsync(IUiNodeX node);

        Task<IUiNodeX> GetTopParentAsync(IUiNodeX node);

        /// <summary>
        /// The frame that holds a web element; null outside a frame.
        /// </summary>
        Task<IUiNodeX> GetFrameParentAsync(IUiNodeX node);

        Task<IUiNodeX> GetBrowserNodeAsync(IUiNodeX node);

        /// <summary>
        /// The node once its page is loaded; null when it does not become ready.
        /// </summary>
        Task<IUiNodeX> GetWaitForReadyNodeAsync(IUiNodeX node);

        Task<IUiNodeX> FromRelativePositionAsync(IUiNodeX root, int x, int y, SelectionElementPurpose purpose = SelectionElementPurpose.Default, SelectorStrategy strategy = SelectorStrategy.Default);

        Task<IUiNodeX> FindFirstDescendantAsync(IUiNodeX parent, string selector, bool shadowhostId);

        Task<FindFirstResult> FindFirstAsync(IUiNodeX parent, string partialSelector, NWaitForReady waitForReady,
            bool enableDynamicMatchingWhenSelectorBecomeInvalid, int cacheRetentionTime, CancellationToken token);

        Task<IReadOnlyList<IUiNodeX>> GetDescendantsAsync(IUiNodeX parent, string selector, int timeout, CancellationToken token);

        /// <summary>
        /// Finds under the parent the elements of each selector, every match of a selector that asks
        /// for all, keyed by the selector.
        /// </summary>
        Task<IDictionary<ISelectorData, UiNodeMatchesResponse>> MultiFindAsync(IUiNodeX parent, ISelectorData[] selectors,
            NWaitForReady waitForReady, NElementVisibility visibility, int timeout = 0, CancellationToken token = default);

        Task BringIntoViewAsync(IUiNodeX node);

        Task ToForegroundSafeAsync(IUiNodeX node, int timeout, CancellationToken token);

        /// <summary>
        /// A node restricted to a region of the given one.
        /// </summary>
        IUiNodeX Clone(IUiNodeX node, Rectangle region);

        string SerializeNode(IUiNodeX node);
    }
}
