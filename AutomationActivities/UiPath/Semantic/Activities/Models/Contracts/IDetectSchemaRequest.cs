/*
 * Request contract for schema detection: the indicated element, the detection type, and whether
 * the request targets the source.
 */
namespace UiPath.Semantic.Activities.Models.Contracts;

internal interface IDetectSchemaRequest
{
    IndicateElementData IndicateElement { get; set; }
    DetectionTypeData DetectionTypeData { get; set; }
    bool IsSource { get; set; }
}
