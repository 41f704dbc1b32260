using System.Collections.Generic;

using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Analyzer.InspectionObjects;

namespace UiPath.Studio.Analyzer.Models;

/// <summary>
/// TryCatch activity model
/// </summary>
public interface ITryCatchModel : IActivityModel, IVariableContainer, IWorkflowElement, IInspectionObject, IExpressionContainer
{
    /// <summary>
    /// Model of Try block
    /// </summary>
    IActivityModel TryBlock { get; }

    /// <summary>
    /// Model of Catch block
    /// </summary>
    IEnumerable<ICatchBlockModel> Catches { get; }

    /// <summary>
    /// Model of Finally block
    /// </summary>
    IActivityModel FinallyBlock { get; }
}
