using System;
using UiPath.Api.Attributes;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// The metadata object encapsulating the inspection of a <see cref="IInspectionObject" />and the inspection result.
/// </summary>
/// <typeparam name="T">Type of inspection method associated with current metadata.</typeparam>
[FeatureRequirement("WorkflowAnalyzerV17")]
public sealed class Metadata<T> : Metadata
    where T : IInspectionObject
{
    /// <summary>
    /// Initializes a new instance of <see cref="Metadata{T}" />.
    /// </summary>
    /// <param name="metadataName">Name of the metadata.</param>
    /// <param name="metadataId">The unique identifier of the metadata.</param>
    /// <param name="inspectionFunction">An inspection method.</param>
    public Metadata(
        string metadataName,
        string metadataId,
        Func<T, Metadata, MetadataResult> inspectionFunction)
        : base(metadataName, metadataId)
    {
        // The base constructor runs first, so a null name or id throws before this check. Inspect
        // has no setter, so after construction it is never null and cannot be replaced.
        Inspect = inspectionFunction ?? throw new ArgumentNullException($"{nameof(inspectionFunction)}");
    }
    
    /// <summary>
    /// Gets the method used to inspect the workflow.
    /// </summary>
    public Func<T, Metadata, MetadataResult> Inspect { get; }
}
