using UiPath.Api.Attributes;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// Presents the analysis result of an inspector on a properties in an XAML.
/// Call this if the inspection happens at properties level.
/// The infrastructure will try to retrieve available fields filled here for core analysis.
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV17")]
public class MetadataMessage : InspectionMessage
{
    /// <summary>
    /// Init-only, so it is set in an object initializer or a derived constructor, as
    /// UseApplicationMessage does.
    /// </summary>
    public MetadataType MetadataType { get; init; }
}
