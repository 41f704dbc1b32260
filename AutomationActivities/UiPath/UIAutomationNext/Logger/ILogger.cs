using System.Diagnostics;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// A sink for messages meant for the user, such as the robot log.
    /// </summary>
    public interface ILogger
    {
        void Log(string message, TraceEventType eventType = TraceEventType.Verbose);
    }
}
