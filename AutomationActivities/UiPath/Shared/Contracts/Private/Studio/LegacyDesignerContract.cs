using System;
using System.Diagnostics;
using UiPath.Activities.Contracts;

namespace UiPath.Shared.Contracts.Private.Studio
{
    /// <summary>
    /// The workflow designer's contract of the older design hosts, which register it in
    /// <see cref="WorkflowDesignerContractRegistry"/> instead of passing it to the metadata: a call
    /// goes through only when a host has registered one, and its failure is traced instead of
    /// reaching the designer.
    /// </summary>
    internal class LegacyDesignerContract
    {
        private readonly Func<WorkflowDesignerContractRegistry> _registry;

        public LegacyDesignerContract() : this(() => WorkflowDesignerContractRegistry.Instance)
        {
        }

        internal LegacyDesignerContract(Func<WorkflowDesignerContractRegistry> registry)
        {
            _registry = registry;
        }

        public bool IsSupported() => _registry() != null;

        /// <summary>
        /// The registered contract itself, or null without a host.
        /// </summary>
        public WorkflowDesignerContractRegistry UnSafe() => _registry();

        /// <summary>
        /// The call's result, or the default when no host registered a contract or the call fails.
        /// </summary>
        public T TryInvoke<T>(Func<LegacyDesignerContract, T> func)
        {
            if (!IsSupported())
            {
                return default;
            }

            try
            {
                return func(this);
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                return default;
            }
        }
    }
}
