/*
 * Wraps a click UiEventInfo and builds its EventInfo through EventInfo.FromNodeMouse on the first
 * request, reusing it afterwards; the base class resolves the target element.
 */
using UiPath.Core;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class MonitorClickEventArgs : MonitorEventInfoBasedArgs
{
    private readonly UiEventInfo _uiEventInfo;
    private EventInfo _eventInfo;

    internal MonitorClickEventArgs(UiEventInfo eventInfo) : base(eventInfo)
    {
        _uiEventInfo = eventInfo;
    }

    protected override EventInfo GetEventInfo() => _eventInfo ?? (_eventInfo = EventInfo.FromNodeMouse(_uiEventInfo));
}
