/*
 * Describes one element highlight as a JSON payload: kind, state, pin, highlight type, badge
 * position, title, info message, region, colours, opacity, mouse-over and selection flags, and
 * whether resize and anchoring controls show. The enum properties marked with StringEnumConverter
 * are written as their names rather than their numbers.
 */
using System.Drawing;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

record HighlightDto
{
    [JsonConverter(typeof(StringEnumConverter))] public ElementType ElementType { get; init; }
    /// <summary>
    /// Serialized under the key "state". Unlike the enum properties around it, it has no
    /// StringEnumConverter attribute here.
    /// </summary>
    [JsonProperty("state")] public ElementState ElementState { get; init; }
    [JsonConverter(typeof(StringEnumConverter))] public PinType PinType { get; init; }
    [JsonConverter(typeof(StringEnumConverter))] public HighlightType Type { get; init; }
    [JsonConverter(typeof(StringEnumConverter))] public ElementBadgePosition ElementBadgePosition { get; init; }
    public string Title { get; init; }
    public string InfoMessage { get; init; }
    public RectangleDto Rect { get; init; }
    public bool IsMouseOver { get; init; }
    public bool IsSelected { get; init; }
    public bool IsResizeVisible { get; init; }
    public ColorDto Color { get; init; }
    public ColorDto FillColor { get; init; }
    public double Opacity { get; init; }
    public OffsetPointDto OffsetPoint { get; init; }
    public bool IsAnchoringVisible { get; init; }
}
