using System;
using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.UIAutomationNext.Telemetry
{
    /// <summary>
    /// Telemetry of an indicate at runtime: the activity, what the user chose and, for an updated
    /// selector, the indicated element's data.
    /// </summary>
    public class AskAtRuntimeEvent
    {
        public Exception Exception { get; set; }

        public string ActivityType { get; set; }

        public string IndicateData { get; set; }

        public Guid TargetId { get; set; }

        public AskAtRuntimeOption UserChoice { get; set; }

        public bool HasAirRobotsSuggestion { get; set; }
    }
}
