using System.Text.Json.Serialization;

namespace UiPath.Portable.Shared.Browser;

/// <summary>
/// The fields of a reply that the native host reads or writes: the id of the request it answers
/// and its code. The extension's replies carry more fields, which go on to the client as they are.
/// </summary>
class NativeHostResponseHeader
{
    [JsonPropertyName("requestId")]
    public long RequestId { get; set; }

    [JsonPropertyName("code")]
    public ExtensionResponseCode Code { get; set; }
}
