/*
 * Pairs a query with its result strings and a table-column flag.
 */
namespace UiPath.Semantic.Activities.Models.LoadLazySchemaRequests
{
    internal record class QueryResult(string Query, string[] Results, bool IsTableColumn);
}
