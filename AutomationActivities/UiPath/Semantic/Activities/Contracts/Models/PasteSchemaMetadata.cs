/*
 * Paste outcome details: operation id, element mappings and a full-schema flag; Mappings starts as
 * an empty array rather than null.
 */
namespace UiPath.Semantic.Activities.Contracts.Models;

public class PasteSchemaMetadata
{
    internal PasteSchemaMetadata()
    {
    }

    public string OperationId { get; internal set; }

    public SchemaElementMappingData[] Mappings { get; internal set; } = Array.Empty<SchemaElementMappingData>();

    public bool IsFullSchemaExecuted { get; internal set; }
}
