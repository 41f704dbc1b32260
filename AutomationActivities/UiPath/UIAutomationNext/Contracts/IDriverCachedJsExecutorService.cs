using System.Threading.Tasks;
using UiPath.UIAutomationNext.UIManager;

namespace UiPath.UIAutomationNext.Contracts
{
	/// <summary>
	/// Runs scripts in a node's page through the driver. A script is registered once and then run
	/// by its key, so its text is not sent again with each call.
	/// </summary>
	internal interface IDriverCachedJsExecutorService
	{
		CachedJsKey RegisterScript(string script, string key);

		Task<string> ExecuteAsync(IUiNodeX node, CachedJsKey key, string inputJson, UiInjectJsExecutionWorld world);
	}
}
