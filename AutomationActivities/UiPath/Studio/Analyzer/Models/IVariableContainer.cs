/*
 * Marks a workflow element that declares variables; calling GetChildVariableContainers recursively
 * reaches the variables declared in nested containers.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Analyzer.InspectionObjects;

namespace UiPath.Studio.Analyzer.Models;

[FeatureRequirement("WorkflowAnalyzerV7")]
public interface IVariableContainer : IWorkflowElement, IInspectionObject
{
    IReadOnlyCollection<IVariableModel> Variables { get; }

    IEnumerable<IVariableContainer> GetChildVariableContainers();
}
