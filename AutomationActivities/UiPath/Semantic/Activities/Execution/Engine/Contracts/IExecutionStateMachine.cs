/*
 * Runs the state machine from the state named by startState, using the given context, options and
 * cancellation token, and produces an ExecutionResult.
 */
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Semantic.Activities.Execution.Engine.Contracts;

internal interface IExecutionStateMachine
{
    Task<ExecutionResult> ExecuteAsync(string startState, IExecutionContext context, IExecutionOptions options, CancellationToken token);
}
