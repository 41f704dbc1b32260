/*
 * Set-value activity data: the value, validation and consumption flags, the target element, a
 * semantic cache and a telemetry callback. Clone takes a value parameter that defaults to null.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.Semantic.Activities.Models;

internal interface ISetValueData : IInputMethodActivityData
{
    string Value { get; }
    bool EnableValidation { get; }
    bool IsOperationConsumptionRequired { get; }
    ISemanticElement Element { get; }
    ISemanticCache Cache { get; }
    Action<string, object> TelemetryCallback { get; }
    ISetValueData Clone(string value = null);
}
