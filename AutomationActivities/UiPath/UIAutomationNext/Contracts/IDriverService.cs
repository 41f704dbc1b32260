using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// The driver's operations on found nodes, as the activities and services call them: attributes,
	/// positions, relatives, focus, and the node's state.
	/// </summary>
	internal interface IDriverService
	{
		T GetAttribute<T>(IUiNodeX node, UiNodeAttribute attribute);

		T GetValue<T>(IUiNodeX node, UiNodeAttribute attribute);

		/// <summary>
		/// One value per node, keyed by node, read in one call.
		/// </summary>
		Task<IReadOnlyDictionary<IUiNodeX, T>> GetAttributeAsync<T>(IEnumerable<IUiNodeX> nodes, UiNodeAttribute attribute);

		/// <summary>
		/// throwOnError decides whether a failed read raises; the token bounds the time.
		/// </summary>
		Task<object> GetAttributeAsync(IUiNodeX node, UiNodeAttribute attribute, bool throwOnError, TimeoutToken token);

		Task<T> GetAttributeIfExistsAsync<T>(IUiNodeX node, UiNodeAttribute attribute);

		bool IsValid(IUiNodeX node);

		bool IsVisible(IUiNodeX node);

		NodeVisibility GetVisibility(IUiNodeX node);

		bool IsMinimized(IUiNodeX node);

		bool IsBrowser(IUiNodeX node);

		bool IsWeb(IUiNodeX node);

		bool IsDesktop(IUiNodeX node);

		bool IsLocalDesktop(IUiNodeX node);

		bool IsWindowsTaskbar(IUiNodeX node);

		string GetSubsystem(IUiNodeX node);

		NBrowserType GetBrowserType(IUiNodeX node);

		/// <summary>
		/// Null when the driver tells no process for the node.
		/// </summary>
		int? GetProcessId(IUiNodeX node);

		string GetSelectorSafe(IUiNodeX node);

		bool MatchesSelector(IUiNodeX node, string selector);

		bool AreEqual(IUiNodeX first, IUiNodeX second);

		bool TopParentEquals(IUiNodeX first, IUiNodeX second);

		/// <summary>
		/// Null when no region is known for the node.
		/// </summary>
		Rectangle? GetPosition(IUiNodeX node, bool includeImageRect = false, bool normalized = false, bool updateFromDriver = false);

		Rectangle? GetPositionWithRetry(IUiNodeX node);

		Task<IReadOnlyDictionary<IUiNodeX, Rectangle>> GetBulkPositionAsync(IEnumerable<IUiNodeX> nodes, bool absolute = true);

		Size? GetSize(IUiNodeX node);

		/// <summary>
		/// The offsets scaled by the DPI of the node's screen, as a point.
		/// </summary>
		Point ScaleByDPI(IUiNodeX node, float offsetX, float offsetY);

		Rectangle GetClippingRegion(IUiNodeX node);

		void SetClippingRegion(IUiNodeX node, Rectangle clippingRegion);

		void SetTimeout(IUiNodeX node, int timeout);

		void SetWaitForReady(IUiNodeX node, NWaitForReady waitForReady);

		IUiNodeX GetNewNode();

		IUiNodeX Clone(IUiNodeX node);

		IUiNodeX GetTopParent(IUiNodeX node);

		/// <summary>
		/// throwOnError chooses whether failing to find the window raises.
		/// </summary>
		IUiNodeX TryGetTopLevelWindow(IUiNodeX node, bool throwOnError);

		IUiNodeX GetParent(IUiNodeX node);

		IUiNodeX GetFrameParent(IUiNodeX node);

		IUiNodeX GetBrowserNode(IUiNodeX node);

		IUiNodeX GetOwnerWindow(IUiNodeX node);

		IUiNodeX GetParentTable(IUiNodeX node);

		/// <summary>
		/// The node of the window with that native handle.
		/// </summary>
		IUiNodeX GetFromWindowHandle(int windowHandle);

		IUiNodeX GetFocusedNode();

		IUiNodeX GetFocusedWindow();

		/// <summary>
		/// The focused element, looked for only inside target.
		/// </summary>
		IUiNodeX GetFocusedNodeInTarget(IUiNodeX target);

		IFromFocusResult FromFocus(IUiNodeX parentWindowFilter = null);

		IUiNodeX FindFirstDescendant(IUiNodeX parent, string selector, int timeout = 0);

		Task<IEnumerable<IUiNodeX>> GetChildrenAsync(IUiNodeX parent, string selector, int timeout, CancellationToken token);

		Task<IUiNodeX> GetReliableNodeAsync(IUiNodeX node);

		/// <summary>The element that the request's selector finds within its timeout; null when none.</summary>
		Task<IUiNodeX> FindNodeAsync(FindBySelectorRequest request, CancellationToken token);

		/// <summary>
		/// The element at each screen point, in the order of the points; null where none is found.
		/// </summary>
		Task<IEnumerable<IUiNodeX>> FromScreenPointsAsync(IEnumerable<FromScreenPointData> points, CancellationToken token);

		/// <summary>
		/// The message that explains why the selector found nothing.
		/// </summary>
		Task<string> GetSearchErrorMessageAsync(string selector);

		Task<ISelectItemInfo> GetNativeSelectItemInfoAsync(IUiNodeX node);

		Task<bool> IsCoveredByPopupAsync(IUiNodeX node);

		/// <summary>
		/// The result tells whether the node could be scrolled into view.
		/// </summary>
		bool TryScrollIntoView(IUiNodeX node);

		Task BringIntoViewAsync(IUiNodeX node, int timeout = 0, CancellationToken token = default);

		/// <summary>
		/// Waits until the node stops moving.
		/// </summary>
		Task WaitForStablePositionAsync(IUiNodeX node, CancellationToken token = default);

		Task ToForeground(IUiNodeX node, int timeout, CancellationToken token);

		Task ToForegroundSafe(IUiNodeX node, int timeout = 0, CancellationToken token = default);

		/// <summary>
		/// The files that the node's application has open.
		/// </summary>
		string[] GetOpenFiles(IUiNodeX node);

		/// <summary>
		/// throwOnError chooses whether a failed read raises.
		/// </summary>
		AcrobatDocumentFileInfo GetAcrobatDocumentFileInfo(IUiNodeX node, bool throwOnError);

		/// <summary>
		/// xmlMetadata holds the extraction metadata, as XML.
		/// </summary>
		string ExtractData(IUiNodeX node, string xmlMetadata);

		string SerializeNode(IUiNodeX node);
	}
}
