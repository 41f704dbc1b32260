using System.Activities;
using UiPath.Robot.Activities.Api;
using UiPath.Shared.Contracts.Private;

namespace UiPath.Shared.Contracts
{
    /// <summary>
    /// The runtime contracts of an activity context.
    /// </summary>
    internal static class RuntimeContractExtensions
    {
        public static PrivateRuntimeContract LegacyContract(this ActivityContext context, string featureName) =>
            new PrivateRuntimeContract(context, featureName);

        /// <summary>
        /// GetExtension yields null when the workflow has no IExecutorRuntime extension, so the
        /// contract's runtime can be null.
        /// </summary>
        public static RuntimeContract RuntimeContract(this ActivityContext context, string featureName) =>
            new RuntimeContract(context.GetExtension<IExecutorRuntime>(), featureName);
    }
}
