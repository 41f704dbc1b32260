using System.Collections.Generic;

using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Analyzer.InspectionObjects;

namespace UiPath.Studio.Analyzer.Models;

/// <summary>
/// State machine model
/// </summary>
public interface IStateMachineModel : IActivityModel, IVariableContainer, IWorkflowElement, IInspectionObject, IExpressionContainer
{
    /// <summary>
    /// All states from machine
    /// </summary>
    IReadOnlyCollection<IStateModel> States { get; }

    /// <summary>
    /// Initial state of machine
    /// </summary>
    IStateModel InitialState { get; }
}
