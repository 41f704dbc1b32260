/*
 * Event with one Hover flag, tagged with the simulated-area-hover request type.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

[RequestType("simulatedAreaHover.event")]
internal class SimulatedAreaHoverEvent
{
    public bool Hover { get; set; }
}
