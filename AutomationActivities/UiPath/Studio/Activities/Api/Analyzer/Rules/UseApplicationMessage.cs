using UiPath.Api.Attributes;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// Presents the analysis result of an inspector on an Use Application activity.
/// Call this if the inspection happens at properties level.
/// The infrastructure will try to retrieve available fields filled here for core analysis.
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV17")]
public class UseApplicationMessage : MetadataMessage
{
    public UseApplicationMessage()
    {
        // Presets the kind for every instance. An init-only setter may be called from a derived
        // constructor.
        MetadataType = MetadataType.UseApplication;
    }
    public string ApplicationType { get; set; }
    public UseAplicationResource ExecutablePath { get; set; }
    public UseAplicationResource Url { get; set; }
    public UseAplicationResource Arguments { get; set; }
    public string Version { get; set; }
}

