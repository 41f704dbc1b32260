// Stand-in for the robot's executor runtime (UiPath.Robot.Activities.Api), which the robot hands
// to the activities as a workflow extension: the members that the activities call.
using UiPath.Activities.Api.Base;
using UiPath.Activities.Contracts;
using UiPath.SAP;

namespace UiPath.Robot.Activities.Api
{
    public interface IExecutorRuntime
    {
        IAccessProvider AccessProvider { get; }

        IRunningJobInformation RunningJobInformation { get; }

        IActivitiesSettingsReader Settings { get; }

        IProfilingCollector ProfilingCollector { get; }

        /// <summary>
        /// The robot's side of the SAP integration when the robot turns the integration on; null
        /// when it is off.
        /// </summary>
        ISapIntegrationApiRunTime SapIntegration { get; }

        bool HasFeature(string featureName);

        void LogMessage(LogMessage message);
    }
}
