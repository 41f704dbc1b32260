/*
 * Declares a tracked indicate operation exposing its id, status code, status message and execution
 * result, with an awaitable completion.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IIndicateOperation
{
    string Id { get; }

    IndicateOperationStatusCode StatusCode { get; }

    string StatusMessage { get; }

    SchemaMatchingExecutionResult ExecutionResult { get; }

    Task WaitForCompletionAsync();
}
