/*
 * Wraps a keyboard UiEventInfo, creating its EventInfo through EventInfo.FromNodeHotKey on the
 * first request and returning the cached one after that.
 */
using UiPath.Core;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class MonitorKeyboardEventArgs : MonitorEventInfoBasedArgs
{
    private readonly UiEventInfo _uiEventInfo;
    private EventInfo _eventInfo;

    internal MonitorKeyboardEventArgs(UiEventInfo eventInfo) : base(eventInfo)
    {
        _uiEventInfo = eventInfo;
    }

    protected override EventInfo GetEventInfo() => _eventInfo ?? (_eventInfo = EventInfo.FromNodeHotKey(_uiEventInfo));
}
