/*
 * Holds a starting tab navigation's URL, tab and frame ids and timestamp; the init-only setters
 * let Json.NET fill them once during deserialization.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class TabNavigationStartedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("url")]
    public string Url { get; [UsedImplicitly] init; }

    [JsonProperty("tabId")]
    public int TabId { get; [UsedImplicitly] init; }

    [JsonProperty("frameId")]
    public int FrameId { get; [UsedImplicitly] init; }

    [JsonProperty("timeStamp")]
    public double TimeStampMs { get; [UsedImplicitly] init; }

    /// <summary>
    /// Truncates the millisecond timestamp, so 1500.9 gives 1500 ms past the Unix epoch; the
    /// DateTime is UTC time with Unspecified kind.
    /// </summary>
    public DateTime DateTime => DateTimeOffset.FromUnixTimeMilliseconds((long)TimeStampMs).DateTime;

    public override string ToString() => $"Url: {Url}, TabId: {TabId}, FrameId: {FrameId}, DateTime: {DateTime}";
}
