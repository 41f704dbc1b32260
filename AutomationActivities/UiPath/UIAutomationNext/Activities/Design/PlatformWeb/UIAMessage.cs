using System.Text.Json;
using System.Text.Json.Serialization;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

/// <summary>
/// One message between the designer and the selection page: a request, an event (request id -1)
/// or the reply to a request, which carries its request id and either a payload or an error.
/// </summary>
internal class UIAMessage
{
    /// <summary>The names are camel-cased, as the page's script writes them.</summary>
    public static JsonSerializerOptions JsonSerializerOptions { get; } = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };

    public int RequestId { get; set; }

    public string MessageType { get; set; }

    /// <summary>The payload as sent; a received one is its JSON element.</summary>
    public object Payload { get; set; }

    public Error Error { get; set; }

    /// <summary>The payload as the given type: a received one is its JSON element, whose text is read.</summary>
    public T Get<T>()
    {
        var json = Payload?.ToString();
        return string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, JsonSerializerOptions);
    }
}
