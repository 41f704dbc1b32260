/*
 * Holds a window's id, focus state, position and size, read from the named JSON keys. Missing
 * numeric keys leave the int fields at zero, and ToString lists every value.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class HtmlWindowBoundsChangedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("windowId")]
    public string? WindowId { get; set; }

    [JsonProperty("focused")]
    public bool Focused { get; set; }

    [JsonProperty("top")]
    public int Top { get; set; }

    [JsonProperty("left")]
    public int Left { get; set; }

    [JsonProperty("width")]
    public int Width { get; set; }

    [JsonProperty("height")]
    public int Height { get; set; }

    public override string ToString() => $"WindowId: {WindowId}, Focused: {Focused}, Top: {Top}, Left: {Left}, Width: {Width}, Height: {Height}";
}
