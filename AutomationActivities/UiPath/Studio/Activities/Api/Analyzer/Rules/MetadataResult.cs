using System.Collections.Generic;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// The result of the inspection of a metadata.
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV17")]
public class MetadataResult
{
    /// <summary>
    /// Gets or sets the messages related to the metadata.
    /// </summary>
    public ICollection<MetadataMessage> MetadataMessages { get; set; } = new List<MetadataMessage>();
}
