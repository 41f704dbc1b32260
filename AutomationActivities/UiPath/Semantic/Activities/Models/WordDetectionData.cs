namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Where a Word schema was read from: the document selection that the data is written back into.
/// </summary>
internal class WordDetectionData : IDetectionData
{
    public string Selection { get; init; }
}
