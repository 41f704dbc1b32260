/*
 * Adds Task-returning versions of the synchronous IUiBrowser operations so callers can use await.
 * Each wrapper makes the blocking browser call on the calling thread and then hands its return
 * value to FromResult. The returned Task is therefore already complete, and awaiting it never
 * yields.
 */
namespace UiPath;

public static class BrowserExtensions
{
    public static Task<IUiBrowser> NavigateAsync(this IUiBrowser @this, string url) => FromResult(@this.Navigate(url));
    public static Task<IUiBrowser> CloseAsync(this IUiBrowser @this) => FromResult(@this.Close());
    public static Task<IUiBrowser> RefreshAsync(this IUiBrowser @this) => FromResult(@this.Refresh());
    public static Task<IUiBrowser> StopAsync(this IUiBrowser @this) => FromResult(@this.Stop());
    public static Task<IUiBrowser> GoHomeAsync(this IUiBrowser @this) => FromResult(@this.GoHome());
    public static Task<IUiBrowser> GoBackAsync(this IUiBrowser @this) => FromResult(@this.GoBack());
    public static Task<IUiBrowser> GoForwardAsync(this IUiBrowser @this) => FromResult(@this.GoForward());
    public static Task<IUiBrowser> WaitPageAsync(this IUiBrowser @this, int timeout) => FromResult(@this.WaitPage(timeout));
    public static Task<IUiBrowser> ActivateAsync(this IUiBrowser @this) => FromResult(@this.Activate());
    public static Task<IUiBrowser> AttachDebuggerAsync(this IUiBrowser @this) => FromResult(@this.AttachDebugger());
    public static Task<IUiBrowser> DetachDebuggerAsync(this IUiBrowser @this) => FromResult(@this.DetachDebugger());
    public static Task<bool> SupportsDebuggerAsync(this IUiBrowser @this) => FromResult(@this.SupportsDebugger());
    /// <summary>
    /// waitForPageLoad defaults to 0 and is passed through unchanged along with the screenshot
    /// format, and the string from TakeScreenShotFullPage is returned as is.
    /// </summary>
    public static Task<string> TakeScreenShotFullPageAsync(this IUiBrowser @this, UiWebScreenShotFormat uiFormat, int waitForPageLoad = 0) => FromResult(@this.TakeScreenShotFullPage(uiFormat, waitForPageLoad));
    public static Task<bool> IsBrowserRunningAsync(this IUiBrowser @this) => FromResult(@this.IsBrowserRunning());
    public static Task<bool> IsBrowserExtensionInstalledAsync(this IUiBrowser @this) => FromResult(@this.IsBrowserExtensionInstalled());
    public static Task<IUiBrowser> OpenTabAsync(this IUiBrowser @this, string url) => FromResult(@this.OpenTab(url));

    /// <summary>
    /// None of the wrappers is an async method, so an exception from the browser call is thrown
    /// before this runs. It reaches the caller directly rather than being stored in a faulted Task.
    /// </summary>
    private static Task<T> FromResult<T>(T result) => Task.FromResult(result);
}
