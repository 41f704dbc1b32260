namespace UiPath.Semantic.Activities.Contracts.Models;

/// <summary>
/// Data a schema is read from or written to: a detected schema, a file, inline Base64 content or
/// plain text. Each kind carries its own members; callers tell them apart by type.
/// </summary>
public interface ISchemaData
{
}
