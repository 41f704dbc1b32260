/*
 * Telemetry property key names for input methods, the target identifier and connection restore
 * results.
 */
namespace UiPath.UIAutomationNext.Activities
{
    internal static class TelemetryKeys
    {
        // from TelemetryKeys(telemetry cleaning)
        public const string CardInputMethod = "CardInputMethod";
        public const string InitialInputMethod = "InitialInputMethod";
        public const string InputMethod = "InputMethod";
        /// <summary>
        /// The constant's name differs from its value, which is just Guid.
        /// </summary>
        public const string TargetGuid = "Guid";

        // Runtime A4RTelemetry
        public const string ConnectionRestoreResult = "ConnectionRestoreResult";
    }
}
