/*
 * Holds the selected data reported by desktop, Java or UI Automation selection events.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class SelectionChangedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("selectedData")]
    public string Selection { get; set; }

    public override string ToString() => "Selection: " + Selection;
}
