/*
 * Event with one Hover flag, tagged with the offset-point-hover request type.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

[RequestType("offsetPointHover.event")]
internal class OffsetPointHoverEvent
{
    public bool Hover { get; set; }
}
