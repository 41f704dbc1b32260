namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// A schema, serialized.
/// </summary>
public class SchemaDataPayload : ISchemaDataPayload
{
    public string SerializedSchema { get; set; }
}
