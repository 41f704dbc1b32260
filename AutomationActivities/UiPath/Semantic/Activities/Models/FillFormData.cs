/*
 * Carries the settings for a form-filling action: a data source and a telemetry callback kept out
 * of JSON, plus validation, input method and a consumption flag that defaults to true.
 */
using System;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.Semantic.Activities.Models;

internal class FillFormData : ActivityData , IFillFormData
{
    [JsonIgnore]
    public object DataSource { get; set; }

    public bool EnableValidation { get; set; }

    public InputMethod InputMethod { get; set; }

    [JsonIgnore]
    public Action<string, object> TelemetryCallback { get; set; }

    public bool IsOperationConsumptionRequired { get; set; } = true;
}
