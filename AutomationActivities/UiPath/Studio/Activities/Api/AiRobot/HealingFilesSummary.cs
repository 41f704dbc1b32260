using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.AiRobot;

/// <summary>
/// Model that contain server-side summary for localized file healing.
/// </summary>
[FeatureRequirement("AiRobotV1")]
public class HealingFilesSummary
{
    /// <summary>
    /// Summary of successfully healed files.
    /// </summary>
    public int HealedIssuesCount { get; set; }
        
    /// <summary>
    /// Summary of files that could not be healed.
    /// </summary>
    public int FaultedIssuesCount { get; set; }
}
