namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Where a PowerPoint schema was read from: the document selection that the data is written back into.
/// </summary>
internal class PowerPointDetectionData : IDetectionData
{
    public string Selection { get; init; }
}
