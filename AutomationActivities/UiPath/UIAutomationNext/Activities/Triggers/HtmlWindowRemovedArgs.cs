/*
 * Holds the window id from the JSON payload of a closed HTML window, read by its key.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class HtmlWindowRemovedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("windowId")]
    public string WindowId { get; set; }

    public override string ToString() => $"WindowId: " + WindowId;
}
