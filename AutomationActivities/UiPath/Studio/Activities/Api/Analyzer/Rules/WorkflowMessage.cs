using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// The message that is reported by the analyzer when a reported rule is running.
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV3")]
public class WorkflowMessage : InspectionMessage
{
    /// <summary>
    /// Gets or sets details about the message's origin.
    /// </summary>
    public UiPath.Studio.Analyzer.Models.IMemberModel SourceMember { get; set; }
    
    /// <summary>
    /// Gets or sets a custom display name for the violation message.
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV7")]
    public string DisplayName { get; set; }
}
