using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// The basic Metadata class.
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV17")]
public abstract class Metadata : AnalyzerInspector
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Metadata" /> class.
    /// </summary>
    /// <param name="metadataName">Name of the metadata.</param>
    /// <param name="metadataId">The unique identifier of the metadata.</param>
    public Metadata(string metadataName, string metadataId)
    {
        // The id is checked before the name, so when both are null the exception names metadataId.
        // Rule checks them in the opposite order.
        Id = metadataId ?? throw new ArgumentNullException($"{nameof(metadataId)}");
        Name = metadataName ?? throw new ArgumentNullException($"{nameof(metadataName)}");
    }
}
