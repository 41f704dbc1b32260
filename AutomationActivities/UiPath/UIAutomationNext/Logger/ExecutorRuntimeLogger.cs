using System.Diagnostics;
using UiPath.Activities.Contracts;
using UiPath.Robot.Activities.Api;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// Writes to the robot's execution log through its executor runtime, either as a user log (what
    /// an activity reports) or as a runtime log (what the runtime analysis reports).
    /// </summary>
    internal class ExecutorRuntimeLogger : ILogger
    {
        private readonly IExecutorRuntime _executorRuntime;

        public ExecutorRuntimeLogger(IExecutorRuntime executorRuntime, bool isUserLog)
        {
            _executorRuntime = executorRuntime;
            IsUserLog = isUserLog;
        }

        public bool IsUserLog { get; }

        public void Log(string message, TraceEventType eventType = TraceEventType.Verbose)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            _executorRuntime.LogMessage(new LogMessage { EventType = eventType, Message = message, IsUserLog = IsUserLog });
        }
    }
}
