/*
 * Plain data object describing one UI target: selector strings and their arguments, fuzzy-match
 * and text values, a design-time rectangle, and four enum settings that Newtonsoft.Json writes by
 * name.
 */
using UiPath.UIAutomationNext.Enums;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.API.Models;

public class TargetDto
{
    public string Id { get; set; }
    public string ScopeSelector { get; set; }
    public string PartialSelector { get; set; }
    public string FuzzyPartialSelector { get; set; }
    public string ScopeSelectorArgument { get; set; }
    public string FullSelectorArgument { get; set; }
    public string FuzzySelectorArgument { get; set; }
    /// <summary>
    /// Used together with the fuzzy selector fields; nothing in this class checks or limits its
    /// range.
    /// </summary>
    public double FuzzyAccuracy { get; set; }
    public int FuzzyMatches { get; set; }
    public string Text { get; set; }
    public string NativeText { get; set; }
    public string NativeTextArgument { get; set; }
    public string CvText { get; set; }
    public string CvTextArgument { get; set; }
    /// <summary>
    /// StringEnumConverter writes and reads enum members by name rather than number, so renaming a
    /// member changes the JSON it produces and accepts.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public UIElementType ElementType { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public GetTextMethod TextMethod { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public TargetType TargetType { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public TargetSearchSteps SearchSteps { get; set; }
    public string FriendlyName { get; set; }
    public RectangleDto DesignTimeRectangle { get; set; }
}
