using UiPath.UIAutomationNext.Enums;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// Serializable offset of a target's point: the offset in pixels and the point it starts from.
/// </summary>
public class PointOffsetDto
{
    public int X { get; set; }
    public int Y { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public NPosition Position { get; set; }
}
