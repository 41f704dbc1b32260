/*
 * Reports a closed browser tab by tab and window id, with IsWindowClosing set when its whole
 * window is closing as well.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class TabRemovedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("tabId")]
    public string TabId { get; set; }

    [JsonProperty("windowId")]
    public string WindowId { get; set; }

    [JsonProperty("isWindowClosing")]
    public bool IsWindowClosing { get; set; }

    public override string ToString() => $"TabId: {TabId}, WindowId: {WindowId}, IsWindowClosing: {IsWindowClosing}";
}
