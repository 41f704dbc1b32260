/*
 * Carries the tab id, window id, title and URL of an HTML window activation, each filled by
 * Json.NET from its matching JSON key, with ToString joining all four.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class HtmlWindowFocusChangedArgs : NativeTriggerBaseArgs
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
