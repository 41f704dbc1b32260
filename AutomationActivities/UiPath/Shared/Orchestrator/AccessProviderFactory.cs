using System.Activities;
using UiPath.Robot.Activities.Api;

namespace UiPath.Shared.Orchestrator
{
    /// <summary>
    /// Gives the activities the robot's access to Orchestrator, as the executor of the running job
    /// holds it.
    /// </summary>
    internal class AccessProviderFactory
    {
        /// <summary>
        /// Null when the job runs without an executor.
        /// </summary>
        public IAccessProvider CreateAccessProvider(ActivityContext context)
        {
            var executorAccess = context?.GetExtension<IExecutorRuntime>()?.AccessProvider;
            return executorAccess == null ? null : new ExecutorAccessProvider(executorAccess);
        }
    }
}
