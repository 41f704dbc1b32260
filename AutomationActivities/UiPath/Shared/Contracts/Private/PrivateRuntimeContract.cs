using System;
using System.Activities;
using UiPath.Activities.Contracts;

namespace UiPath.Shared.Contracts.Private
{
    /// <summary>
    /// The workflow runtime's private contract, as the activity context holds it, for one feature;
    /// a host that does not have the feature does not hand the contract out.
    /// </summary>
    internal class PrivateRuntimeContract
    {
        private readonly ActivityContext _context;

        public PrivateRuntimeContract(ActivityContext context, string featureName)
        {
            _context = context;
            FeatureName = featureName;
        }

        public string FeatureName { get; }

        protected virtual Type GetContractType() => typeof(IWorkflowRuntime);

        protected virtual bool HasFeature(string featureName) => (GetContractInstance() as IWorkflowRuntime)?.HasFeature(featureName) == true;

        protected virtual object GetContractInstance() => _context?.GetExtension<IWorkflowRuntime>();

        /// <summary>
        /// The contract itself, or null when the host has none or lacks the feature.
        /// </summary>
        internal virtual IWorkflowRuntime UnSafe() => HasFeature(FeatureName) ? GetContractInstance() as IWorkflowRuntime : null;
    }
}
