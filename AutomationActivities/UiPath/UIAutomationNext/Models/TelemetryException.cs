namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// An exception as telemetry reports it.
    /// </summary>
    public class TelemetryException
    {
        public string Message { get; set; }

        public string ApplicationName { get; set; }
    }
}
