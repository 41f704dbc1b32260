// Stand-in for a message of the robot's execution log (outside code).
using System.Diagnostics;

namespace UiPath.Activities.Contracts
{
    public class LogMessage
    {
        public TraceEventType EventType { get; set; }

        public string Message { get; set; }

        public bool IsUserLog { get; set; }
    }
}
