using System.Collections.Generic;

using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Analyzer.InspectionObjects;

namespace UiPath.Studio.Analyzer.Models;

/// <summary>
/// Workflow element
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV7")]
public interface IWorkflowElement : IInspectionObject
{
    /// <summary>
    /// Workflow element's id
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV7")] string Id { get; }

    /// <summary>
    /// Workflow element's type 
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV7")] string Type { get; }

    /// <summary>
    /// Workflow element's immediate parent element, like parent in XML 
    /// </summary>
    IWorkflowElement? ImmediateParent { get; }

    /// <summary>
    /// Workflow element's children elements
    /// </summary>
    IEnumerable<IWorkflowElement> GetChildren();
}
