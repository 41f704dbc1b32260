/*
 * Requests loading a lazy schema from queries, optionally reusing existing query results.
 */
namespace UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;

internal class LoadLazySchemaFromQueriesRequest : BaseLoadLazySchemaRequest
{
    public string[] Queries { get; init; }
    public QueryResult[] ExistingQueries { get; init; } = default;
}
