/*
 * Declares the base contravariant extractor that builds a Schema asynchronously from a request
 * type.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExtractor<in T> where T : IExtractSchemaRequest
{
    Task<Schema> GetSchemaAsync(T request, CancellationToken token);
}
