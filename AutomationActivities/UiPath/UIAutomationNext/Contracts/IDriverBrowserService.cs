using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// The driver's browser operations: opening browsers and tabs, the debugger and the monitoring of
	/// a page's web requests.
	/// </summary>
	internal interface IDriverBrowserService
	{
		Task<IUiNodeX> OpenBrowserAsync(IOpenBrowserRequest request, CancellationToken token = default);

		IUiNodeX OpenTab(IUiNodeX browser, string url);

		Task CloseTabAsync(IUiNodeX tab, CancellationToken token);

		bool IsBrowserLive(IUiNodeX browser);

		bool IsBrowserBlockedByDialog(IUiNodeX browser);

		IUiNodeX GetBrowserActiveDialog(IUiNodeX browser);

		bool IsDebuggerSupported(IUiNodeX browser);

		bool AttachDebugger(IUiNodeX browser);

		bool DetachDebugger(IUiNodeX browser);

		bool StartWebRequestMonitoring(IUiNodeX browser);

		bool HasAnyWebRequestsInFlight(IUiNodeX browser);

		void StopWebRequestMonitoring(IUiNodeX browser);
	}
}
