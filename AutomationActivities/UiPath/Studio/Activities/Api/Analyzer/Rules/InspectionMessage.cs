using UiPath.Api.Attributes;
namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// Base class for all inspection messages.
/// The infrastructure will ask for every inspector that implements this class to return a new message wih the available filled fields.
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV3")]
public class InspectionMessage
{
    [FeatureRequirement("WorkflowAnalyzerV3")]
    public string Message { get; set; }
    
    /// <summary>
    /// FilePath needs a later analyzer feature (V19) than Message does (V3).
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV19")]
    public string FilePath { get; set; }
}
