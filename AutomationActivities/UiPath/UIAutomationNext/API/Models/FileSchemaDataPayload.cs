namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// A file and the range in it.
/// </summary>
public class FileSchemaDataPayload : ISchemaDataPayload
{
    public string FilePath { get; set; }

    public string Range { get; set; }
}
