/*
 * Holds a created window's id from the windowId JSON key; a null id prints as "WindowId: ".
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class HtmlWindowCreatedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("windowId")]
    public string? WindowId { get; set; }

    public override string ToString() => "WindowId: " + WindowId;
}
