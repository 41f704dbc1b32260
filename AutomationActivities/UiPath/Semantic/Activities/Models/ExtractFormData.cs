using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.Semantic.Activities.Models;

internal class ExtractFormData : ActivityData, IExtractFormData
{
    public IDictionary<string, string> FieldMappings { get; set; }

    /// <summary>
    /// TelemetryCallback exists only at runtime and is never serialized.
    /// </summary>
    [JsonIgnore]
    public Action<string, object> TelemetryCallback { get; set; }

    /// <summary>
    /// Defaults to true unless the caller clears it.
    /// </summary>
    public bool IsOperationConsumptionRequired { get; set; } = true;
}
