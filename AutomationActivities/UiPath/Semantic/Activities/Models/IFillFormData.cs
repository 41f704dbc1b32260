/*
 * Fill-form activity data: a data source object, a validation flag, a telemetry callback and a
 * consumption flag.
 */
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.Semantic.Activities.Models;

internal interface IFillFormData : IInputMethodActivityData
{
    object DataSource { get; }
    bool EnableValidation { get; }
    Action<string, object> TelemetryCallback { get; }
    bool IsOperationConsumptionRequired { get; }
}
