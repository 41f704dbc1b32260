using System.Text.Json.Serialization;

namespace UiPath.Portable.Shared.Browser;

/// <summary>
/// The fields of a client's request that the native host reads; the whole request goes on to the
/// extension.
/// </summary>
class NativeHostRequestHeader
{
    /// <summary>
    /// Milliseconds to wait for the extension's reply; 0 takes the native host's default.
    /// </summary>
    [JsonPropertyName("timeout")]
    public int Timeout { get; set; }
}
