using System;
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// One schema kept in the history: what was indicated, and the file its schema is saved to. The
/// entries are saved as metadata without their schema, which is read back from the file on demand.
/// </summary>
internal class SchemaHistoryEntry
{
    public SchemaHistoryEntry(ISchemaContext schemaContext, string filePath)
    {
        SchemaContext = schemaContext;
        IndicateData = schemaContext?.IndicateData;
        FilePath = filePath;
    }

    public string Id { get; init; } = Guid.NewGuid().ToString();

    public IndicateElementData IndicateData { get; set; }

    public string FilePath { get; set; }

    [JsonIgnore]
    public ISchemaContext SchemaContext { get; set; }

    [JsonIgnore]
    public Schema Schema => SchemaContext?.Schema;

    [JsonIgnore]
    public DetectionTypeData DetectionTypeData => SchemaContext?.DetectionTypeData;

    [JsonIgnore]
    public bool IsSchemaFromDisk { get; set; }

    /// <summary>
    /// An entry is committed once its schema has been written to its file.
    /// </summary>
    [JsonIgnore]
    public bool IsCommited => FilePath != null;
}
