/*
 * Describes a newly created browser tab by tab id, window id, title and URL, each read as a string
 * from the event's JSON payload.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class TabCreatedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("tabId")]
    public string TabId { get; set; }

    [JsonProperty("windowId")]
    public string WindowId { get; set; }

    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }

    public override string ToString() => $"TabId: {TabId}, WindowId: {WindowId}, Title: {Title}, Url: {Url}";
}
