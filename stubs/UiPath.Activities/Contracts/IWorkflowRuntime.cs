// Stand-in for the robot's workflow runtime (outside code), which the executor hands to the
// activities as a workflow extension: the members that the activities call.
using System;
using System.Threading.Tasks;

namespace UiPath.Activities.Contracts
{
    public interface IWorkflowRuntime
    {
        OrchestratorSettings OrchestratorSettings { get; }

        RobotSettings RobotSettings { get; }

        StudioSettings StudioSettings { get; }

        CrossWorkflowProperties CrossWorkflowProperties { get; }

        bool HasFeature(string featureName);

        void Log(LogMessage message, Guid workflowInstanceId);

        void AddExecutorCompletedCallback(Func<ExecutorCompletedCallbackParameters, Task> callback);
    }
}
