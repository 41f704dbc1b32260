/*
 * Schema detection result: the schema, indication data, a confirmation flag, any exception, and
 * the detection type.
 */
namespace UiPath.Semantic.Activities.Models;

internal interface ISchemaContext
{
    Schema Schema { get; }

    IndicateElementData IndicateData { get; }

    bool IsConfirmed { get; }

    Exception Exception { get; }

    DetectionTypeData DetectionTypeData { get; }
}
