/*
 * Carries the value, validation flag and input method for setting a value. Element, cache and
 * telemetry callback are left out of JSON serialization.
 */
using System;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.Semantic.Activities.Models
{
    internal class SetValueData : ActivityData, ISetValueData
    {
        public string Value { get; set; }

        public bool EnableValidation { get; set; }

        [JsonIgnore]
        public ISemanticElement Element { get; set; }

        [JsonIgnore]
        public ISemanticCache Cache { get; set; }

        public InputMethod InputMethod { get; set; }

        [JsonIgnore]
        public Action<string, object> TelemetryCallback { get; set; }

        /// <summary>
        /// Defaults to true unless the caller sets it.
        /// </summary>
        public bool IsOperationConsumptionRequired { get; set; } = true;

        /// <summary>
        /// Returns a shallow copy, so Element, Cache and the callback stay shared with the
        /// original. A null argument keeps the current Value, so Clone() copies it unchanged.
        /// </summary>
        public ISetValueData Clone(string value = null)
        {
            if (this.MemberwiseClone() is not SetValueData clone) return null;
            clone.Value = value ?? this.Value;
            return clone;
        }
    }
}
