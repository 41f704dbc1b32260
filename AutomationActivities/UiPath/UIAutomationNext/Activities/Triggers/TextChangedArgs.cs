/*
 * Holds the newText value shared by desktop, Java, web and UI Automation text events.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class TextChangedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("newText")]
    public string Text { get; set; }

    public override string ToString() => "Text: " + Text;
}
