/*
 * Describes a property member as a tree: each property can hold nested properties and arguments,
 * with internal ones kept in separate collections from WorkflowAnalyzerV6 on.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models;

public interface IPropertyModel : IMemberModel
{
    IReadOnlyCollection<IPropertyModel> Properties { get; }

    [FeatureRequirement("WorkflowAnalyzerV6")]
    IReadOnlyCollection<IPropertyModel> InternalProperties { get; }

    IReadOnlyCollection<IArgumentModel> Arguments { get; }

    [FeatureRequirement("WorkflowAnalyzerV6")]
    IReadOnlyCollection<IArgumentModel> InternalArguments { get; }
}
