using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Orchestrator.Models;

/// <summary>
/// Orchestrator's answer to a request for a storage bucket file address: where to send the file,
/// with which verb and headers.
/// </summary>
internal class SystemBucketFileOperationDto
{
    public string Uri { get; set; }

    public string Verb { get; set; }

    public bool RequiresAuth { get; set; }

    [JsonProperty("Headers")]
    public HeadersDto HeadersDto { get; set; }
}
