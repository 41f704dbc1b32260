using System.Collections.Generic;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// The driver's browser operations that run off the caller's thread: the open tabs, their
	/// attributes, and the debugger.
	/// </summary>
	internal interface IDriverAsyncBrowserService
	{
		Task<IUiNodeX[]> GetTabsAsync();

		Task<IUiNodeX> GetFocusedTabAsync();

		Task<T[]> GetTabsAttributeAsync<T>(IEnumerable<IUiNodeX> tabs, UiNodeAttribute attribute);

		Task<bool> IsDebuggerSupportedAsync(IUiNodeX browser);

		Task<bool> AttachDebuggerAsync(IUiNodeX browser);

		Task<bool> DetachDebuggerAsync(IUiNodeX browser);
	}
}
