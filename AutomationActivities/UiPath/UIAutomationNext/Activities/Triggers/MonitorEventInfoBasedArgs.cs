/*
 * Base for monitor args that wrap a UiEventInfo: each subclass decides how the EventInfo is built,
 * and the args convert implicitly to that EventInfo.
 */
using UiPath.Core;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public abstract class MonitorEventInfoBasedArgs : UiElementTriggerArgs
{
    private readonly UiEventInfo _uiEventInfo;
    private UiElement _element;

    protected abstract EventInfo GetEventInfo();
        
    protected MonitorEventInfoBasedArgs(UiEventInfo eventInfo)
    {
        _uiEventInfo = eventInfo;
    }

    public EventInfo Event => GetEventInfo();

    public static implicit operator EventInfo(MonitorEventInfoBasedArgs args) => args.GetEventInfo();

    /// <summary>
    /// Built from the event's target node data or target node on first read, then cached; the
    /// base's NodeData and node are ignored here.
    /// </summary>
    public override UiElement TargetElement => _element ??= UiElement.FromStringOrNode(_uiEventInfo.targetNodeData, _uiEventInfo.targetNode);
}
