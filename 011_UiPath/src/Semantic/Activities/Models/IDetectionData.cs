using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;

internal interface IDetectionData
{
    DataSourceType DataSourceType { get; set; }
}
