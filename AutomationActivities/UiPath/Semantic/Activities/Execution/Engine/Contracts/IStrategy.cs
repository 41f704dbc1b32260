using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Contracts;

/// <summary>
/// A strategy does the work of one state; the transitions declared after it decide what happens
/// with the result.
/// </summary>
internal interface IStrategy
{
    /// <summary>
    /// execute according to the strategy, using the infra available in the context
    /// </summary>
    /// <param name="context"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<StrategyExecutionResult> ExecuteAsync(IExecutionContext context, CancellationToken token);
}
