/*
 * Kinds of application events, from element indication and detection through to matching
 * prediction.
 */
namespace UiPath.Semantic.Activities.Models;

internal enum ApplicationEventType
{
    IndicateElement,
    Classification,
    Detection,
    UserClassificationDetection,
    LazySchemaDetection,
    MatchingPrediction,
    WaitForDetections
}
