/*
 * Activity data for form extraction: field mappings, a telemetry callback taking a string and an
 * object, and a consumption flag.
 */
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.Semantic.Activities.Models;

internal interface IExtractFormData : IActivityData
{
    IDictionary<string, string> FieldMappings { get; }
    Action<string, object> TelemetryCallback { get; }
    bool IsOperationConsumptionRequired { get; }
}
