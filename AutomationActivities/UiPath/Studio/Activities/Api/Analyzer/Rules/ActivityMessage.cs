using UiPath.Api.Attributes;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// Presents the analysis result of an inspector on an activity.
/// Call this if the inspection happens at activity model level.
/// The infrastructure will try to retrieve available fields filled here for core analysis.
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV3")]
public class ActivityMessage : InspectionMessage
{
    /// <summary>
    /// Only ActivityDisplayName carries its own requirement (V7). The other members here fall under
    /// the class's V3, and the inherited FilePath needs V19.
    /// </summary>
    public string ActivityId { get; set; }

    [FeatureRequirement("WorkflowAnalyzerV7")]
    public string ActivityDisplayName { get; set; }
    /// <summary>
    /// Optional. If set, this member is added as additional info in the analysis results.
    /// E.g. The activity belongs to a Flowchart sequence below:
    ///
    /// Flowchart
    ///   Flowchart Sequnce #1
    ///       Activity 1
    /// </summary>
    public IMemberModel SourceMember { get; set; }
}
