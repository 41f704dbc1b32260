/*
 * Holds one mouse event's coordinates, button and modifier flags as deserialized by Newtonsoft
 * from the camel-case JSON names in the attributes; ToString lists all fifteen values.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class WebMouseEventArgs : NativeTriggerBaseArgs
{
    /// <summary>
    /// Each coordinate pair comes as separate X and Y integers; no conversion between screen,
    /// client, offset and page spaces happens here.
    /// </summary>
    [JsonProperty("screenX")]
    public int ScreenX { get; set; }

    [JsonProperty("screenY")]
    public int ScreenY { get; set; }

    [JsonProperty("clientX")]
    public int ClientX { get; set; }

    [JsonProperty("clientY")]
    public int ClientY { get; set; }

    [JsonProperty("movementX")]
    public int MovementX { get; set; }

    [JsonProperty("movementY")]
    public int MovementY { get; set; }

    [JsonProperty("offsetX")]
    public int OffsetX { get; set; }

    [JsonProperty("offsetY")]
    public int OffsetY { get; set; }

    [JsonProperty("pageX")]
    public int PageX { get; set; }

    [JsonProperty("pageY")]
    public int PageY { get; set; }

    /// <summary>
    /// Button is stored as the raw integer from the JSON.
    /// </summary>
    [JsonProperty("button")]
    public int Button { get; set; }

    [JsonProperty("altKey")]
    public bool AltKey { get; set; }

    [JsonProperty("ctrlKey")]
    public bool CtrlKey { get; set; }

    [JsonProperty("shiftKey")]
    public bool ShiftKey { get; set; }

    [JsonProperty("metaKey")]
    public bool MetaKey { get; set; }

    /// <summary>
    /// Format example: ScreenX: 10, ScreenY: 20, and so on, ending MetaKey: False, since bool
    /// values print as True or False.
    /// </summary>
    public override string ToString()
    {
        return $"ScreenX: {ScreenX}, ScreenY: {ScreenY}, ClientX: {ClientX}, ClientY: {ClientY}, MovementX: {MovementX}, MovementY: {MovementY}, OffsetX: {OffsetX}, OffsetY: {OffsetY}, PageX: {PageX}, PageY: {PageY}, Button: {Button}, AltKey: {AltKey}, CtrlKey: {CtrlKey}, ShiftKey: {ShiftKey}, MetaKey: {MetaKey}";
    }
}
