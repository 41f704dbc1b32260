/*
 * Event that reports an offset-point drag position as float X and Y, plus an EndDrag flag.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

[RequestType("offsetPointDrag.event")]
internal class OffsetPointDragEvent
{
    public float X { get; set; }
    public float Y { get; set; }
    public bool EndDrag { get; set; }
}
