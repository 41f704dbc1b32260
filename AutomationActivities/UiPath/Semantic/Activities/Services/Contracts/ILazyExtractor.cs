/*
 * Extends IExtractor with a second GetSchemaAsync overload that builds the Schema from a
 * LoadLazySchemaFromQueriesRequest.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ILazyExtractor<T> : IExtractor<T> where T : IExtractSchemaRequest
{
    Task<Schema> GetSchemaAsync(LoadLazySchemaFromQueriesRequest request, CancellationToken token);
}
