/*
 * Holds the keys and the values of the attributes that changed on a monitored SAP web page, as two
 * arrays from the JSON payload.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class SapWebPageMonitorArgs : NativeTriggerBaseArgs
{
    [JsonProperty("changedAttributeKeys")]
    public string[] ChangedAttributes { get; set; }

    [JsonProperty("changedAttributeValues")]
    public object[] ChangedAttributeValues { get; set; }

    public override string ToString() => $"changedAttributeKeys: {ChangedAttributes}, changedAttributeValues: {ChangedAttributeValues}";
}
