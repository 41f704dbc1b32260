/*
 * Contract that runs one form field in an execution context with options and returns an
 * ExecutionResult.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;

namespace UiPath.Semantic.Activities.Execution.Services.Contracts;

internal interface IFormFieldExecutor
{
    Task<ExecutionResult> ExecuteAsync(IExecutionContext context, IExecutionOptions options, CancellationToken token);
}
