using System;
using System.Collections.Generic;

using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Analyzer.InspectionObjects;

namespace UiPath.Studio.Analyzer.Models;

/// <summary>
/// Read-only summary of one project given to rule checkers. Members tagged with a feature version
/// are only available when the analyzer supports that version, so rules relying on them should
/// require it.
/// </summary>
public interface IProjectSummary : IInspectionObject
{
    /// <summary>
    /// Project directory
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV9")]
    string Directory { get; }

    /// <summary>
    /// Project's file names
    /// </summary>
    IReadOnlyCollection<string> FileNames { get; }

    /// <summary>
    /// Project's dependencies
    /// </summary>
    IReadOnlyCollection<IDependency> Dependencies { get; }

    /// <summary>
    /// Project output type, like Library or Process
    /// </summary>
    string ProjectOutputType { get; }

    /// <summary>
    /// Project profile type, stands for language type - VB or C#
    /// </summary>
    string ProjectProfileType { get; }

    /// <summary>
    /// Project expression language, stands for allowed expression language allover the project - VB or C#
    /// </summary>
    string ExpressionLanguage { get; }

    /// <summary>
    /// Is project with user interaction
    /// </summary>
    bool RequiresUserInteraction { get; }

    /// <summary>
    /// Is project support persistence
    /// </summary>
    bool SupportsPersistence { get; }

    /// <summary>
    /// Is project has modern behavior
    /// </summary>
    /// <remarks>Do not use this property into activity behaviour. In the future, the default value for new projects will be Modern one.</remarks>
    [Obsolete("Do not use this property into activity behaviour. In the future, the default value for new projects will be Modern one.")]
    [FeatureRequirement("WorkflowAnalyzerV11")]
    bool HasModernBehavior { get; }

    /// <summary>
    /// Project‘s main entry point name. For UiPath based analyzer refers to "Main.xaml"
    /// </summary>
    string EntryPointName { get; }

    /// <summary>
    /// Project‘s configuration file name. For UiPath based analyzer refers to "project.json"
    /// </summary>
    string ProjectFilePath { get; }

    /// <summary>
    /// Project's exception handler workflow path
    /// </summary>
    string ExceptionHandlerWorkflowName { get; }

    /// <summary>
    /// Project's entry points
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV6")]
    IReadOnlyCollection<string> EntryPoints { get; }

    /// <summary>
    /// Project's ignored files
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV8")]
    IReadOnlyCollection<string> IgnoredFiles { get; }

    /// <summary>
    /// Project's test case directories
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV9")]
    IReadOnlyCollection<string> TestCases { get; }
    /// <summary>
    /// Holds template names as plain strings and is superseded by Templates, which exposes
    /// ITemplateModel entries from the same later feature version onward.
    /// </summary>
    [Obsolete("This property is deprecated. Use Templates instead.")]
    [FeatureRequirement("WorkflowAnalyzerV10")]
    IReadOnlyCollection<string> FileTemplates { get; }
    /// <summary>
    /// Needs WorkflowAnalyzerV11, one version later than FileTemplates, so rules targeting V10 can
    /// only read the string list.
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV11")]
    IReadOnlyCollection<ITemplateModel> Templates { get; }

    /// <summary>
    /// The information about the URL of ObjectRepository.cs and the descriptors in it.
    /// Created from PropertyIDContext, that is linked to this project the ObjectRepository belongs to.
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV11")] IObjectBrowserSummary ObjectBrowserSummary { get; }

    /// <summary>
    /// Gets all tags for this project.
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV14")] IReadOnlyCollection<string> Tags { get; }

    /// <summary>
    /// Automation hub idea unique URL
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV15")] string? AutomationHubIdeaUrl { get; }
}
