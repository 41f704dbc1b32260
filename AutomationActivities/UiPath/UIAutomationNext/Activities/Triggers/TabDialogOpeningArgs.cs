/*
 * Describes a dialog about to open in a browser tab: its message, type, page URL and default
 * prompt, with the JSON keys message and type surfaced as DialogMessage and DialogType.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class TabDialogOpeningArgs : NativeTriggerBaseArgs
{
    [JsonProperty("message")]
    public string DialogMessage { get; set; }

    [JsonProperty("type")]
    public string DialogType { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }

    [JsonProperty("defaultPrompt")]
    public string DefaultPrompt { get; set; }

    public override string ToString() => $"DialogMessage: {DialogMessage}, DialogType: {DialogType}, Url: {Url}, DefaultPrompt: {DefaultPrompt}";
}
