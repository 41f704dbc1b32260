using UiPath.Robot.Activities.Api;

namespace UiPath.Shared.Contracts
{
    /// <summary>
    /// The robot's executor runtime for one feature.
    /// </summary>
    internal class RuntimeContract
    {
        public RuntimeContract(IExecutorRuntime executorRuntime, string featureName)
        {
            ExecutorRuntime = executorRuntime;
            FeatureName = featureName;
        }

        public IExecutorRuntime ExecutorRuntime { get; }

        public string FeatureName { get; }
    }
}
