using System.Data;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// A data source that gives its own schema: the key-value fields as the first row of a table, and
/// the tables of rows.
/// </summary>
public interface ISchemaRepresentation
{
    DataTable PlainElements { get; }

    DataTable[] TableElements { get; }
}
