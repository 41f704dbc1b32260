namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The source of data that Clipboard AI reads: a schema, a file, a base64 file or a text.
/// </summary>
public interface ISchemaDataPayload
{
}
