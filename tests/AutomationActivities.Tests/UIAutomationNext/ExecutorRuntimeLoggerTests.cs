using System.Collections.Generic;
using System.Diagnostics;
using UiPath.Activities.Api.Base;
using UiPath.Activities.Contracts;
using UiPath.Robot.Activities.Api;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    public class ExecutorRuntimeLoggerTests
    {
        /// <summary>
        /// Records every message it is given. The other members only return null or false.
        /// </summary>
        private class Executor : IExecutorRuntime
        {
            public List<LogMessage> Messages { get; } = new List<LogMessage>();

            public IAccessProvider AccessProvider => null;

            public IRunningJobInformation RunningJobInformation => null;

            public IActivitiesSettingsReader Settings => null;

            public IProfilingCollector ProfilingCollector => null;

            public UiPath.SAP.ISapIntegrationApiRunTime SapIntegration => null;

            public bool HasFeature(string featureName) => false;

            public void LogMessage(LogMessage message) => Messages.Add(message);
        }

        [Fact]
        public void WritesToTheRobotLogAsAUserOrRuntimeLogAndSkipsEmptyMessages()
        {
            var executor = new Executor();

            new ExecutorRuntimeLogger(executor, isUserLog: true).Log("clicked", TraceEventType.Information);
            // When no event type is given, the message is logged as Verbose.
            new ExecutorRuntimeLogger(executor, isUserLog: false).Log("healed");
            // An empty message never reaches the executor, so only two entries are expected.
            new ExecutorRuntimeLogger(executor, isUserLog: true).Log(string.Empty);

            Assert.Collection(executor.Messages,
                m => Assert.True(m.IsUserLog && m.Message == "clicked" && m.EventType == TraceEventType.Information),
                m => Assert.True(!m.IsUserLog && m.Message == "healed" && m.EventType == TraceEventType.Verbose));
        }
    }
}
