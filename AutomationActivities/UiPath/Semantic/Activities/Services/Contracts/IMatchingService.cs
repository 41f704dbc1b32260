/*
 * Declares schema matching: a synchronous match of source and target schemas with explicit element
 * mappings, and an asynchronous request-based variant.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IMatchingService
{
    SchemaMatching MatchSchemas(
        Schema sourceSchema,
        Schema targetSchema,
        SchemaElementMapping[] mappings);

    Task<SchemaMatchingResult> MatchSchemasAsync(
        MatchSchemaRequest request,
        CancellationToken token);
}
