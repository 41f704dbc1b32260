using UiPath.Api.Attributes;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// Presents the analysis result of an inspector on a dependency (package).
/// Call this if the inspection happens at project model level.
/// The infrastructure will try to retrieve available fields filled here for core analysis.
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV5")]
public class ProjectMessage : InspectionMessage
{
    /// <summary>
    /// The dependency to apply the analysis result to.
    /// </summary>
    public IDependency Dependency { get; set; }
}
