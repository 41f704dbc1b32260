/*
 * Reports how a tab dialog closed: the JSON result flag becomes DialogConfirmed, and any text the
 * user typed is kept.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class TabDialogClosedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("result")]
    public bool DialogConfirmed { get; set; }

    [JsonProperty("userInput")]
    public string UserInput { get; set; }

    public override string ToString() => $"DialogConfirmed: {DialogConfirmed}, UserInput: {UserInput}";
}
