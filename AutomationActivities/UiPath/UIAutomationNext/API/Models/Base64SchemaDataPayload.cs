using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// A file in base64, its type and the range in it.
/// </summary>
public class Base64SchemaDataPayload : ISchemaDataPayload
{
    public string Base64 { get; set; }

    public FileType FileType { get; set; }

    public string Range { get; set; }
}
