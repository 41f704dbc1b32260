using System.Collections.Generic;

using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Analyzer.InspectionObjects;

namespace UiPath.Studio.Analyzer.Models;

/// <summary>
/// State model from state machine
/// </summary>
public interface IStateModel : IVariableContainer, IWorkflowElement, IInspectionObject, IExpressionContainer
{
    /// <summary>
    /// State's activity context
    /// </summary>
    IActivityContext Context { get; }

    /// <summary>
    /// State's out transitions
    /// </summary>
    IReadOnlyCollection<ITransition> Transitions { get; }

    /// <summary>
    /// This method is invoked to enter a state, it is invoked just once
    /// </summary>
    IActivityModel Entry { get; }

    /// <summary>
    /// This method is invoked to exit a state, it is invoked just once
    /// </summary>
    IActivityModel Exit { get; }

    /// <summary>
    /// Parent State Machine
    /// </summary>
    IStateMachineModel Owner { get; }

    /// <summary>
    /// Is it final state or not
    /// </summary>
    bool IsFinal { get; }

    /// <summary>
    /// Variables declared inside states
    /// </summary>
    IReadOnlyCollection<IVariableModel> Variables { get; }
}
