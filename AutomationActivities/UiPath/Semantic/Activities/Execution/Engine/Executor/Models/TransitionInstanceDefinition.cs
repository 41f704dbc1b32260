/*
 * Offers three ways to supply a transition condition: a callback adapted to ITransition, an
 * existing ITransition object, or only a Type. The Type is resolved through the context's service
 * resolver when the state runs.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

/// <summary>
/// Adapts a delegate to ITransition; the delegate's task result becomes the transition's result.
/// </summary>
internal class TransitionCallbackWrapper : ITransition
{
    private readonly Func<IExecutionContext, CancellationToken, Task<bool>> _callback;

    public TransitionCallbackWrapper(Func<IExecutionContext, CancellationToken, Task<bool>> callback)
    {
        _callback = callback;
    }

    public Task<bool> ExecuteAsync(IExecutionContext context, CancellationToken token) => _callback(context, token);
}

internal class TransitionCallbackDefinition : TransitionDefinition
{
    public TransitionCallbackDefinition(Func<IExecutionContext, CancellationToken, Task<bool>> callback)
    {
        Transition = new InstanceWrapper<ITransition>(new TransitionCallbackWrapper(callback));
    }
}

internal class TransitionInstanceDefinition : TransitionDefinition
{
    public TransitionInstanceDefinition(ITransition transition)
    {
        Transition = new InstanceWrapper<ITransition>(transition);
    }
}

internal class TransitionTypeDefinition : TransitionDefinition
{
    public TransitionTypeDefinition(Type transitionType)
    {
        Transition = new InstanceWrapper<ITransition>(transitionType);
    }
}
