using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Builders;

/// <summary>
/// Transitions are declared with On and each ends in GoTo or Exit. EndStrategy closes the strategy,
/// optionally with a result to exit with.
/// </summary>
internal interface IStrategyDefinitionBuilder
{
    ITransitionDefinitionBuilder On(Func<IExecutionContext, bool> transition);

    /// <summary>
    /// an async method that awaits externally operation before determining whether or not to take the transition
    /// the token can be cancelled if other transitions are taken.
    /// </summary>
    ITransitionDefinitionBuilder On(Func<IExecutionContext, CancellationToken, Task<bool>> transition);

    ITransitionDefinitionBuilder On<T>() where T : ITransition;

    ITransitionDefinitionBuilder On(ITransition transition);

    /// <summary>
    /// When the result is null, the strategy closes without setting an exit result.
    /// </summary>
    IStateDefinitionBuilder EndStrategy(ExitExecutionResult? result = null);
}
