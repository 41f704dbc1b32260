using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.Shared;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands.DTOs;

/// <summary>
/// One way of reading text that the web editor offers for a fuzzy text check: its shown name and
/// the method, by its enum name.
/// </summary>
internal class FuzzyCheckMethodDto
{
    public string Name { get; init; }

    [JsonConverter(typeof(StringEnumConverter))]
    public GetTextMethod Value { get; init; }

    public static FuzzyCheckMethodDto FromEnumValue(LocalizedEnum method) =>
        new() { Name = method.Name, Value = (GetTextMethod)method.Value };
}
