/*
 * Asynchronously fetches script bundles, as an array of strings, for web development.
 */
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ScriptHelpers;

internal interface IWebDevScriptProvider
{

    Task<string[]> FetchBundlesAsync();

}
