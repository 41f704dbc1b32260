/*
 * Adds await-style wrappers to IUiNodeMonitor. The two Monitor wrappers make the blocking
 * registration call and return its int in an already-completed Task. The two Stop wrappers call
 * straight through.
 */
namespace UiPath;

public static class NodeMonitorExtensions
{
    /// <summary>
    /// Despite its name this returns void, so there is nothing to await. StopMonitor runs to
    /// completion before the method returns, and any exception reaches the caller directly.
    /// </summary>
    public static void StopMonitorAsync(this IUiNodeMonitor @this, int monitorId) => @this.StopMonitor(monitorId);
    public static void StopMonitoringAsync(this IUiNodeMonitor @this) => @this.StopMonitoring();
    public static Task<int> MonitorNativeEventAsync(this IUiNodeMonitor @this, string bstrSelector, string nativeEvent, bool isCollapsable, bool matchSync, bool matchChildren, bool searchInvisibleChildren, string bstrServerUrlForBrowserEvents) =>
        FromResult(@this.MonitorNativeEvent(bstrSelector, nativeEvent, isCollapsable, matchSync, matchChildren, searchInvisibleChildren, bstrServerUrlForBrowserEvents));
    public static Task<int> MonitorElementNativeEventAsync(this IUiNodeMonitor @this, UiNode targetNode, string nativeEvent, bool isCollapsable, bool matchSync, bool matchChildren, bool searchInvisibleChildren, string bstrServerUrlForBrowserEvents) =>
        FromResult(@this.MonitorElementNativeEvent(targetNode, nativeEvent, isCollapsable, matchSync, matchChildren, searchInvisibleChildren, bstrServerUrlForBrowserEvents));

    private static Task<T> FromResult<T>(T result) => Task.FromResult(result);
}
