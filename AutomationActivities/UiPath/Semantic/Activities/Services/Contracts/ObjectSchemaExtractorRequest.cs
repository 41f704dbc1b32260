/*
 * Request to extract a schema from an arbitrary object source; tables are off by default while
 * plain text is on.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal record ObjectSchemaExtractorRequest : IExtractSchemaRequest
{
    public object? Source { get; init; }
    public bool EnableTables { get; init; }
    public bool EnablePlainText { get; init; } = true;
}
