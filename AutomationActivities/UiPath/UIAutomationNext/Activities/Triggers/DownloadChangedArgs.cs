/*
 * Carries the details of a download change event. Newtonsoft.Json maps camel-case JSON keys onto
 * the properties, and ToString prints every field on one line.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class DownloadChangedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("state")]
    public string State { get; set; }

    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("filename")]
    public string FileName { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }

    /// <summary>
    /// Start and end times stay as the raw JSON strings and are not parsed.
    /// </summary>
    [JsonProperty("startTime")]
    public string StartTime { get; set; }

    [JsonProperty("endTime")]
    public string EndTime { get; set; }

    [JsonProperty("error")]
    public string Error { get; set; }

    public override string ToString() => $"State: {State}, Id: {Id}, FileName: {FileName}, Url: {Url}, StartTime: {StartTime}, EndTime: {EndTime}, Error: {Error}";
}
