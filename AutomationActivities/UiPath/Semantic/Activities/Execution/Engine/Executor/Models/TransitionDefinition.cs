/*
 * Base class for a transition: wraps the condition as a type or an instance and names the
 * destination state. A blank destination keeps the machine in the current state.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

internal abstract class TransitionDefinition
{
    public InstanceWrapper<ITransition> Transition { get; protected set; }
    public string DestinationState { get; set; }

    public ITransition GetTransition(IServiceResolver resolver) => Transition.GetValue(resolver);


    /// <summary>
    /// Used in verbose logs as the condition's type name followed by its destination.
    /// </summary>
    public override string ToString() => Transition?.RawValue?.GetType().Name + $" ---> '{DestinationState}'";
}
