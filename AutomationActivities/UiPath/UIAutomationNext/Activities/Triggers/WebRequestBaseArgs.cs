/*
 * Common fields of every web-request trigger payload, bound to JSON names via Newtonsoft; derived
 * argument classes extend it and build their ToString on this one.
 */
using Newtonsoft.Json;
using UiPath.Shared.Extensions;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public abstract class WebRequestBaseArgs : NativeTriggerBaseArgs
{
    [JsonProperty("frameId")]
    public string FrameId { get; set; }

    [JsonProperty("initiator")]
    public string Initiator { get; set; }

    [JsonProperty("method")]
    public string Method { get; set; }

    [JsonProperty("parentFrameId")]
    public string ParentFrameId { get; set; }

    [JsonProperty("requestId")]
    public string RequestId { get; set; }

    [JsonProperty("tabId")]
    public string TabId { get; set; }

    /// <summary>
    /// TimeStamp stays a string; it is not parsed into a date or number.
    /// </summary>
    [JsonProperty("timeStamp")]
    public string TimeStamp { get; set; }

    [JsonProperty("type")]
    public string Type { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }

    public override string ToString()
    {
        // Url alone is passed through Truncate(128); the other fields appear unchanged.
        return $"FrameId: {FrameId}, Initiator: {Initiator}, Method: {Method}, ParentFrameId: {ParentFrameId}, RequestId: {RequestId}, TabId: {TabId}, TimeStamp: {TimeStamp}, Type: {Type}, Url: {Url.Truncate(128)}";
    }
}
