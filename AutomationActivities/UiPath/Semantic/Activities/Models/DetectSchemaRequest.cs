using UiPath.Semantic.Activities.Models.Contracts;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// A request to detect the schema of an indicated element with the given detection type.
/// </summary>
internal class DetectSchemaRequest : IDetectSchemaRequest
{
    public IndicateElementData IndicateElement { get; set; }

    public DetectionTypeData DetectionTypeData { get; set; }

    public bool IsSource { get; set; }
}
