using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// Serializable description of the application of a target: its window selector, browser and the
/// urls of its tabs.
/// </summary>
public class TargetAppDto
{
    public string Selector { get; set; }
    public string Url { get; set; }
    public string[] Urls { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public NBrowserType BrowserType { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public NAppAttachMode AttachMode { get; set; }

    public bool IsExactTitleEnabled { get; set; }
    public bool IsInferredFromTarget { get; set; }
}
