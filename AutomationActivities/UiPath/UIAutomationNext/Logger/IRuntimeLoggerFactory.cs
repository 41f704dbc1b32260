using System.Activities;
using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// Creates the loggers that write to the robot's execution log: the robot logger for what an
    /// activity reports to the user, the runtime proxy logger for what the runtime analysis reports.
    /// </summary>
    internal interface IRuntimeLoggerFactory
    {
        ILogger CreateRobotLogger(ActivityContext context);

        ILogger CreateRobotLogger(IActivityContextWrapper context);

        ILogger CreateRuntimeProxyLogger(ActivityContext context);

        ILogger CreateRuntimeProxyLogger(IActivityContextWrapper context);
    }
}
