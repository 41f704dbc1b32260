/*
 * Declares an awaitable mapping operation that exposes its SchemaMatchingExecutionResult.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IMapperOperation
{
    SchemaMatchingExecutionResult Result { get; }

    Task WaitForCompletionAsync();
}
