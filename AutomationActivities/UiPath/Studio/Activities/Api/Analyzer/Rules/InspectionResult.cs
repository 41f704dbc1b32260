using UiPath.Api.Attributes;
using System.Collections.Generic;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

public class InspectionResult : IResult
{
    /// <summary>
    /// A new result that found nothing.
    /// </summary>
    public static InspectionResult Empty => new InspectionResult();

    public bool HasErrors { get; set; }
    public string RecommendationMessage { get; set; }
    /// <summary>
    /// When left unset, ErrorLevel is TraceLevel.Off, the enum's zero value.
    /// </summary>
    public System.Diagnostics.TraceLevel ErrorLevel { get; set; }

    /// <summary>
    /// Both message collections start empty rather than null, but they are settable and may be
    /// replaced.
    /// </summary>
    public ICollection<string> Messages { get; set; } = new List<string>();

    /// <summary>
    /// Complex inspections with multiple messages (some possibly without <see cref="IMemberModel"/>) associated with one <see cref="InspectionResult"/> can be reported through <see cref="InspectionMessages"/>.
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV3")]
    public ICollection<InspectionMessage> InspectionMessages { get; set; } = new List<InspectionMessage>();

    public string DocumentationLink { get; set; }
}
