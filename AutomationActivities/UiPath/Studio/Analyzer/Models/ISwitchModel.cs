using System.Collections.Generic;

using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Analyzer.InspectionObjects;

namespace UiPath.Studio.Analyzer.Models;

/// <summary>
/// Switch 
/// </summary>
public interface ISwitchModel : IActivityModel, IVariableContainer, IWorkflowElement, IInspectionObject, IExpressionContainer
{
    /// <summary>
    /// This activity will be executed if no Case evaluates to ‘true’. If no Default activity is provided, no action will be taken.
    /// </summary>
    IActivityModel Default { get; }

    /// <summary>
    /// Contains activities that will be run when the switch expression value is equal to the case value.
    /// </summary>
    IEnumerable<ICaseModel> Cases { get; }
}
