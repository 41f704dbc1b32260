/*
 * Holds the new state text from the aaState key of a state change.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class StateChangedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("aaState")]
    public string State { get; set; }

    public override string ToString() => "State: " + State;
}
