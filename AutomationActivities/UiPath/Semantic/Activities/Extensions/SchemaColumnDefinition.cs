/*
 * Builds an immutable column descriptor from a schema element, using the element's Key as the
 * column name and its table identifier.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Extensions;

internal record SchemaColumnDefinition
{
    public string ColumnName { get; init; }
    public string TableIdentifier { get; init; }

    public static SchemaColumnDefinition From(ISchemaElement schemaElement) => new()
    {
        ColumnName = schemaElement.Key,
        TableIdentifier = schemaElement.GetTableIdentifier()
    };
}
