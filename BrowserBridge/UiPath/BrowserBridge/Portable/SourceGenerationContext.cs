using System.Text.Json.Serialization;
using UiPath.Portable.Shared.Browser;
using UiPath.Portable.Shared.Services;

namespace UiPath.BrowserBridge.Portable;

[JsonSourceGenerationOptions(WriteIndented = false)]
[JsonSerializable(typeof(NativeHostRequestHeader))]
internal partial class NativeHostRequestHeader_SourceGenerationContext : JsonSerializerContext
{
}

[JsonSourceGenerationOptions(WriteIndented = false)]
[JsonSerializable(typeof(NativeHostResponseHeader))]
internal partial class NativeHostResponseHeader_SourceGenerationContext : JsonSerializerContext
{
}
