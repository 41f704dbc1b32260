/*
 * Carries a browser tab update: the ids, load status, title, URL and whether the tab is active,
 * each copied from the same-named JSON key. The ids stay strings here, while the navigation args
 * read tab ids as integers.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class TabUpdatedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("tabId")]
    public string TabId { get; set; }

    [JsonProperty("windowId")]
    public string WindowId { get; set; }

    [JsonProperty("status")]
    public string Status { get; set; }

    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }

    [JsonProperty("active")]
    public bool Active { get; set; }

    public override string ToString() => $"TabId: {TabId}, WindowId: {WindowId}, Status: {Status}, Title: {Title}, Url: {Url}, Active: {Active}";
}
