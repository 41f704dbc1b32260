namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Marks what a schema detection keeps of its source, to read it again later.
/// </summary>
internal interface IDetectionData
{
}
