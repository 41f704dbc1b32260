/*
 * Holds the state text that a UI Automation toggle event reports.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class UiaToggledArgs : NativeTriggerBaseArgs
{
    [JsonProperty("state")]
    public string State { get; set; }

    public override string ToString() => "State: " + State;
}
