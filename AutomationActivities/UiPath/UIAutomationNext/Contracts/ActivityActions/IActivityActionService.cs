using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Preview.Interfaces;

namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
	/// <summary>
	/// Carries out on an element the actions of the activities, each described by its data: the
	/// element, how long the action may take and how it is done.
	/// </summary>
	internal interface IActivityActionService
	{
		Task ClickAsync(IClickData data, CancellationToken token = default);

		Task TypeIntoAsync(ITypeIntoData data, CancellationToken token = default);

		Task HoverAsync(IHoverData data, CancellationToken token = default);

		Task HighlightAsync(IHighlightData data, CancellationToken token = default);

		/// <summary>
		/// Highlights the element of the data, as HighlightAsync does.
		/// </summary>
		Task ExecuteAsync(IHighlightData data, CancellationToken token = default);

		Task SelectItemAsync(ISelectItemData data, CancellationToken token = default);

		Task<ITakeScreenshotResult> TakeScreenshotAsync(ITakeScreenshotData data, CancellationToken token = default);

		Task MouseScrollAsync(IMouseScrollData data, CancellationToken token = default);

		Task SendKeyboardShortcutsAsync(KeyboardShortcutData data, CancellationToken token = default);

		Task<GetTextResult> GetTextAsync(GetTextData data, CancellationToken token = default);

		Task SetTextAsync(SetTextData data, CancellationToken token = default);

		Task SetBrowserDataAsync(SetBrowserData data, CancellationToken token = default);

		/// <summary>Reads the session data of the browser of the data.</summary>
		Task<string> GetBrowserDataAsync(GetBrowserData data, CancellationToken token = default);

		Task NavigateBrowserAsync(NavigateBrowserData data, CancellationToken token = default);

		/// <summary>Sends the browser tab of the data to its page.</summary>
		Task GoToUrlAsync(GoToUrlData data, CancellationToken token = default);

		/// <summary>
		/// The value that the script returned.
		/// </summary>
		Task<string> InjectJsScriptAsync(InjectJsScriptData data, CancellationToken token = default);

		Task DragAndDropAsync(DragAndDropData data, CancellationToken token = default);

		Task CheckAsync(CheckData data, CancellationToken token = default);

		/// <summary>
		/// Whether the element is in the state the data asks for.
		/// </summary>
		Task<bool> CheckElementAsync(CheckElementActivityData data, CancellationToken token = default);

		Task WaitLoadCompletedAsync(WaitLoadCompletedData data, CancellationToken token = default);

		Task SAPCallTransactionAsync(SAPCallTransactionData data, CancellationToken token = default);

		Task SAPClickPictureOnScreenAsync(SAPClickPictureOnScreenData data, CancellationToken token = default);

		Task SAPExpandTreeAsync(SAPExpandTreeData data, CancellationToken token = default);

		Task SAPExpandALVTreeAsync(SAPExpandTreeData data, CancellationToken token = default);

		/// <summary>
		/// The node of the table once expanded.
		/// </summary>
		Task<IUiNodeX> SAPExpandALVHierarchicalTableAsync(SAPExpandALVHierarchicalTableData data, CancellationToken token = default);

		Task SAPLoginAsync(SAPLoginData data, CancellationToken token = default);

		Task<ISAPLogonResult> SAPLogonAsync(SAPLogonData data, CancellationToken token = default);

		Task<ISAPTableCellResult> SAPGetTableCellAsync(SAPTableCellScopeData data, CancellationToken token = default);

		Task<ISAPReadStatusbarResult> SAPReadStatusbarAsync(SAPReadStatusbarData data, CancellationToken token = default);

		Task SAPSelectDatesInCalendarAsync(SAPSelectDatesInCalendarData data, CancellationToken token = default);
	}
}
