using System.Text.Json.Serialization;


namespace UiPath.BrowserBridge.Portable
{
    [System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(WriteIndented = false)]
    [System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::UiPath.BrowserBridge.Portable.ResponseToExtension_Json))]
    internal partial class ResponseToExtension_SourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
