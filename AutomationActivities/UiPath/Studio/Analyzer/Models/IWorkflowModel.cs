/*
 * Represents one workflow file with its root activity, arguments, imported namespaces and the
 * summary of the project it belongs to.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Analyzer.InspectionObjects;

namespace UiPath.Studio.Analyzer.Models;

public interface IWorkflowModel : IFileModel, IInspectionObject
{
    IActivityModel Root { get; }

    IReadOnlyCollection<IArgumentModel> Arguments { get; }
    IReadOnlyCollection<string> ImportedNamespaces { get; }
    IProjectSummary Project { get; }

    [FeatureRequirement("WorkflowAnalyzerV9")]
    IReadOnlyCollection<string> Assemblies { get; }

    /// <summary>
    /// May be null, so callers must check it before use.
    /// </summary>
    [FeatureRequirement("LocalTriggersV1")]
    ITriggerModel? TriggerModel { get; }
}
