/*
 * Creates a new EmbeddedResourcesScriptsProvider on each call and returns its scripts, one string
 * per bundle.
 */
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ScriptHelpers;

internal static class ScriptManager
{
    public static async Task<string[]> LoadScriptBundlesAsync(IBaseLogger logger)
    {
        var scriptProvider = new EmbeddedResourcesScriptsProvider(logger);
        return await scriptProvider.GetScriptsAsync();
    }
}
