/*
 * Describes the browser tab that became active: its tab and window ids, title and URL, all kept as
 * strings from the JSON payload.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class TabActivatedArgs : NativeTriggerBaseArgs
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
