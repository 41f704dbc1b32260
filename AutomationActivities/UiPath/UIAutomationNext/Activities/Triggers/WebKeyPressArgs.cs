/*
 * Holds one key-press event as deserialized by Newtonsoft, each property bound to a camel-case
 * JSON name, with a ToString that lists every field in declaration order.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class WebKeyPressArgs : NativeTriggerBaseArgs
{
    [JsonProperty("key")]
    public string Key { get; set; }

    [JsonProperty("code")]
    public string Code { get; set; }

    [JsonProperty("altKey")]
    public bool AltKey { get; set; }

    [JsonProperty("ctrlKey")]
    public bool CtrlKey { get; set; }

    [JsonProperty("shiftKey")]
    public bool ShiftKey { get; set; }

    /// <summary>
    /// Location is kept as the raw integer from the JSON.
    /// </summary>
    [JsonProperty("location")]
    public int Location { get; set; }

    [JsonProperty("isComposing")]
    public bool IsComposing { get; set; }

    [JsonProperty("metaKey")]
    public bool MetaKey { get; set; }

    [JsonProperty("repeat")]
    public bool Repeat { get; set; }

    public override string ToString()
    {
        return $"Key: {Key}, Code: {Code}, AltKey: {AltKey}, CtrlKey: {CtrlKey}, ShiftKey: {ShiftKey}, Location: {Location}, IsComposing: {IsComposing}, MetaKey: {MetaKey}, Repeat: {Repeat}";
    }
}
