namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// A schema that document understanding digitized from a file: the file it was read from.
/// </summary>
internal class DocumentUnderstandingFileDigitizeDetectionData : IFileBasedDetectionData
{
    public string FilePath { get; init; }
}
