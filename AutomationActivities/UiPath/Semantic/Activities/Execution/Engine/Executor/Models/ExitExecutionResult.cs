/*
 * Result an executor exits with: Success (0) or Failure (1).
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

internal enum ExitExecutionResult
{
    Success,
    Failure
}
