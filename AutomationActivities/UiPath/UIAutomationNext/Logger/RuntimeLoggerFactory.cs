using System.Activities;
using UiPath.Robot.Activities.Api;
using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// Makes the loggers of the robot's execution log from the executor runtime that the robot hands
    /// to the workflow; without one (a run outside the robot) there is no logger.
    /// </summary>
    internal class RuntimeLoggerFactory : IRuntimeLoggerFactory
    {
        public ILogger CreateRobotLogger(ActivityContext context) => Create(context?.GetExtension<IExecutorRuntime>(), isUserLog: true);

        public ILogger CreateRobotLogger(IActivityContextWrapper context) => Create(context?.GetExtension<IExecutorRuntime>(), isUserLog: true);

        public ILogger CreateRuntimeProxyLogger(ActivityContext context) => Create(context?.GetExtension<IExecutorRuntime>(), isUserLog: false);

        public ILogger CreateRuntimeProxyLogger(IActivityContextWrapper context) => Create(context?.GetExtension<IExecutorRuntime>(), isUserLog: false);

        private static ILogger Create(IExecutorRuntime executorRuntime, bool isUserLog) =>
            executorRuntime == null ? null : new ExecutorRuntimeLogger(executorRuntime, isUserLog);
    }
}
