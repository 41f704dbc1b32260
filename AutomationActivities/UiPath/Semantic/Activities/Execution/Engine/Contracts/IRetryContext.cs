/*
 * Read-only view of a field's execution result and its retry count.
 */
using UiPath.Semantic.Activities.Execution.Engine.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Contracts;

internal interface IRetryContext
{
    FieldExecutionResult FieldState { get; }
    int RetryCount { get; }
}
