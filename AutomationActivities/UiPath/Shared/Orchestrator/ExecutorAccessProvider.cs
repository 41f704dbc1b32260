namespace UiPath.Shared.Orchestrator
{
    /// <summary>
    /// The access to Orchestrator of the robot's executor.
    /// </summary>
    internal class ExecutorAccessProvider : IAccessProvider
    {
        public ExecutorAccessProvider(UiPath.Activities.Api.Base.IAccessProvider executorAccess)
        {
            ExecutorAccess = executorAccess;
        }

        public UiPath.Activities.Api.Base.IAccessProvider ExecutorAccess { get; }
    }
}
