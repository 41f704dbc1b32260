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
public class TargetAnchorableDto
{
    public string Id { get; set; }
    public Guid Guid { get; set; }
    public string Selector { get; set; }
    public string FuzzySelector { get; set; }
    public string ScopeSelector { get; set; }
    public double FuzzyAccuracy { get; set; }
    public int FuzzyMatches { get; set; }
    public string Text { get; set; }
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

    [JsonConverter(typeof(StringEnumConverter))]
    public UIElementType ElementType { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public GetTextMethod TextMethod { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public TargetType TargetType { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public TargetSearchSteps SearchSteps { get; set; }

    public PointOffsetDto PointOffset { get; set; }
    public RectangleDto DesignTimeRectangle { get; set; }
    public TargetDto[] Anchors { get; set; }
}
