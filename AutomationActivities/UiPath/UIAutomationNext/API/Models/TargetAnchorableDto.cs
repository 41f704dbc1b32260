using System;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// Serializable description of a target with its anchors: its selectors as text, how it is
/// searched and waited for, and the point it is acted on.
/// </summary>
public class TargetAnchorableDto : TargetDto
{
    public Guid Guid { get; set; }
    public string Selector { get; set; }
    public string FuzzySelector { get; set; }
    public string BrowserURL { get; set; }
    public string InformativeScreenshot { get; set; }
    public bool IsResponsive { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public NTargetVersion Version { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public NWaitForReady WaitForReady { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public SelectorStrategy SelectionStrategy { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public NElementVisibility Visibility { get; set; }

    public PointOffsetDto PointOffset { get; set; }
    public TargetDto[] Anchors { get; set; }
}
