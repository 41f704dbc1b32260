// Stand-in for the native automation driver's IUiNodeMonitor COM interface (the driver's type
// library is not here): watches native events of elements, and clicks and keys in them.
namespace UiPath
{
    public interface IUiNodeMonitor
    {
        void StopMonitor(int monitorId);

        void StopMonitoring();

        int MonitorNativeEvent(string bstrSelector, string nativeEvent, bool isCollapsable, bool matchSync, bool matchChildren, bool searchInvisibleChildren, string bstrServerUrlForBrowserEvents);

        int MonitorElementNativeEvent(UiNode targetNode, string nativeEvent, bool isCollapsable, bool matchSync, bool matchChildren, bool searchInvisibleChildren, string bstrServerUrlForBrowserEvents);

        /// <summary>
        /// Clicks of the button (0 left, 1 right, 2 middle) with the modifier keys (as in
        /// UiEventInfo) in the elements of the selector.
        /// </summary>
        int MonitorClick(string bstrSelector, int mouseButton, int keyModifiers, bool blockEvent, bool matchChildren);

        /// <summary>
        /// The key, by name, with the modifier keys, in the elements of the selector; anywhere when
        /// the selector is empty.
        /// </summary>
        int MonitorHotKey(string bstrSelector, string key, int keyModifiers, bool blockEvent, bool matchChildren);
    }
}
