/*
 * Detection data whose source is a file path.
 */
namespace UiPath.Semantic.Activities.Models;

internal interface IFileBasedDetectionData : IDetectionData
{
    string FilePath { get; }
}
