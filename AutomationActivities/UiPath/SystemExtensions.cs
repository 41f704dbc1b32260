/*
 * Adds an awaitable StartBrowser to IUiSystem by calling StartBrowser synchronously and returning
 * its node in an already-completed Task.
 */
namespace UiPath;

public static class SystemExtensions
{
    /// <summary>
    /// browserFlags defaults to UI_BROWSER_NO_FLAGS when omitted.
    /// </summary>
    public static Task<UiNode> StartBrowserAsync(this IUiSystem @this, string bstrSelector, string bstrURL, string bstrArguments, UiBrowserName browserType, int timeoutMs, UiBrowserFlags browserFlags = UiBrowserFlags.UI_BROWSER_NO_FLAGS) => FromResult(@this.StartBrowser(bstrSelector, bstrURL, bstrArguments, browserType, timeoutMs, browserFlags));

    private static Task<T> FromResult<T>(T result) => Task.FromResult(result);
}
