/*
 * Detection data that records only which data source type is used.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;

internal class ObjectDetectionData : IDetectionData
{
    public DataSourceType DataSourceType { get; set; }
}
