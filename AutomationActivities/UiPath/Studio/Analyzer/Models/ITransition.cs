using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Analyzer.InspectionObjects;

namespace UiPath.Studio.Analyzer.Models;

/// <summary>
/// Transition between state
/// </summary>
public interface ITransition : IInspectionObject, IExpressionContainer, IWorkflowElement, IVariableContainer
{
    /// <summary>
    /// State that transition is from
    /// </summary>
    IStateModel From { get; }
    /// <summary>
    /// State that transition is to
    /// </summary>
    IStateModel To { get; }
    /// <summary>
    /// Action that should be executed during transition 
    /// </summary>
    IActivityModel Action { get; }
    /// <summary>
    /// Bool expression. If used States activity is running
    /// </summary>
    IMemberModel Condition { get; }
    /// <summary>
    /// State models's placeholder for model containing the triggers composed in local triggers from Triggers if any
    /// </summary>
    IActivityModel Trigger { get; }
}
