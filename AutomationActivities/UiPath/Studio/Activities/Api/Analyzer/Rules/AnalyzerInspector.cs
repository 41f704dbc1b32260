/*
 * Base state shared by analyzer inspectors: a name and id that only derived types assign, a
 * documentation link, named parameters, an enabled-by-default flag and applicable scopes.
 */
using UiPath.Api.Attributes;
using System.Collections.Generic;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

public abstract class AnalyzerInspector
{
    [FeatureRequirement("WorkflowAnalyzerV3")]
    public string DocumentationLink { get; set; }
    public string Name { get; protected set; }
    public string Id { get; protected set; }

    /// <summary>
    /// Created empty with each instance and has no setter, so entries go into this same dictionary.
    /// </summary>
    public IDictionary<string, IParameter> Parameters { get; } = new Dictionary<string, IParameter>();

    [FeatureRequirement("WorkflowAnalyzerV3")]
    public bool DefaultIsEnabled { get; set; } = true;

    [FeatureRequirement("WorkflowAnalyzerV4")]
    public List<string> ApplicableScopes { get; set; }
}
