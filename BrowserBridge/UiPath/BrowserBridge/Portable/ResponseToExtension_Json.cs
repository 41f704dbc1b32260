using System.Text.Json;
using System.Text.Json.Serialization;

namespace UiPath.BrowserBridge.Portable;

/// <summary>
/// A native message from the native host to the extension: a client's request, under the id that
/// the extension's reply carries back.
/// </summary>
class ResponseToExtension_Json
{
    [JsonPropertyName("requestId")]
    public long RequestId { get; set; }

    [JsonPropertyName("request")]
    public JsonElement Request { get; set; }
}
