/*
 * Two telemetry flags about an indicated element; both stay false unless an initializer sets them.
 */
namespace UiPath.Semantic.Activities.Models
{
    internal record IndicatedElementTelemetryInfo
    {
        public bool IsSource { get; init; }
        public bool IsBackground { get; init; }
    }
}
