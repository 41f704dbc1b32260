// Stand-in for the native automation driver's IUiNodeMonitor COM interface (the driver's type
// library is not here): watches native events of elements.
namespace UiPath
{
    public interface IUiNodeMonitor
    {
        void StopMonitor(int monitorId);

        void StopMonitoring();

        int MonitorNativeEvent(string bstrSelector, string nativeEvent, bool isCollapsable, bool matchSync, bool matchChildren, bool searchInvisibleChildren, string bstrServerUrlForBrowserEvents);

        int MonitorElementNativeEvent(UiNode targetNode, string nativeEvent, bool isCollapsable, bool matchSync, bool matchChildren, bool searchInvisibleChildren, string bstrServerUrlForBrowserEvents);
    }
}
