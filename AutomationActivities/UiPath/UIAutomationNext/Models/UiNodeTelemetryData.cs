namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// What telemetry tells of an element: the UI framework it is drawn with, the application it
    /// is in and the technology through which the driver reached it.
    /// </summary>
    internal class UiNodeTelemetryData
    {
        public UiNodeTelemetryData(string framework, string application, string technology)
        {
            Framework = framework;
            Application = application;
            Technology = technology;
        }

        public string Framework { get; }

        public string Application { get; }

        public string Technology { get; }
    }
}
