/*
 * Plain data holders for popup-closing telemetry: one record for each handled popup, and one
 * record for the whole run that holds the list of those records along with input, timeout and
 * error details. Enum-typed properties use StringEnumConverter, so Json.NET writes them as their
 * names rather than as numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;

namespace UiPath.UIAutomationNext.Activities
{
    internal class PopupTelemetryData
    {
		[JsonConverter(typeof(StringEnumConverter))]
		public HandlePopupMatchMethod MatchMethod { get; set; }
		public string PopupDetectionStrategy { get; set; }
		[JsonConverter(typeof(StringEnumConverter))]
		public NPopupHandleState PopupHandleState { get; set; }
		public string MatchedButtonText { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public UIElementType MatchedButtonType { get; set; }
        public IDictionary<UIElementType, int> DetectedElementsCount { get; set; }
        public TelemetryException SemanticMatchException { get; set; }
		public bool ClosedWithEscKey { get; set; }
    }

    internal class NClosePopupTelemetryData
    {
        /// <summary>
        /// Created empty with each instance and has no setter, so callers add popup records to this
        /// list instead of replacing it.
        /// </summary>
        public List<PopupTelemetryData> PopupsList { get; } = new List<PopupTelemetryData>();
        public string InputException { get; set; }
        public string[] PreferredButtons { get; set; }
        public double Timeout { get; set; }
        public TelemetryException ExecutionException { get; set; }
    }
}
