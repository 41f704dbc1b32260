// Stand-in for the native automation driver's source of node monitor events (the driver's type
// library is not here): what the monitor's watches caught, each with the id that started it.
namespace UiPath
{
    public interface IUiNodeMonitorEvents_Event
    {
        /// <summary>
        /// A native event: the watch's id, the event's data as JSON, and the element it happened on,
        /// as a node or serialized.
        /// </summary>
        event Action<int, string, UiNode, string> NativeEvent;

        event Action<int, UiEventInfo> MouseEvent;

        event Action<int, UiEventInfo> KeyboardEvent;
    }
}
