/*
 * Returns a set of scripts as strings, fetched asynchronously.
 */
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ScriptHelpers
{
    internal interface IScriptProvider
    {
        Task<string[]> GetScriptsAsync();
    }
}
