/*
 * Event that carries a PointAnchoring value, tagged with the offset-point-pin-anchoring request
 * type.
 */
using System.Text.Json.Serialization;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

[RequestType("offsetPointPinAnchoring.event")]
internal class OffsetPointPinAnchoringEvent
{
    /// <summary>
    /// JsonStringEnumConverter makes System.Text.Json write and read Anchoring as the enum member
    /// name rather than as its number.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public PointAnchoring Anchoring { get; set; }
}
