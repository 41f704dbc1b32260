using System;
using System.Diagnostics;
using UiPath.Studio.Activities.Api;

namespace UiPath.Shared.Contracts
{
    /// <summary>
    /// The design host's API, seen through one of its features: a call goes through only when the
    /// host has that feature, and its failure is traced instead of reaching the designer.
    /// </summary>
    internal class DesignerContract
    {
        private readonly object _api;

        public DesignerContract(object api, string featureName)
        {
            _api = api;
            FeatureName = featureName;
        }

        public string FeatureName { get; }

        public bool IsSupported()
        {
            return _api is IWorkflowDesignApi api && api.HasFeature(FeatureName);
        }

        /// <summary>The same host API, seen through another feature.</summary>
        public DesignerContract With(string featureName)
        {
            return new DesignerContract(_api, featureName);
        }

        /// <summary>The host API itself, whatever features it has.</summary>
        public IWorkflowDesignApi UnSafe()
        {
            return _api as IWorkflowDesignApi;
        }

        public void TryInvoke(Action<DesignerContract> action)
        {
            TryInvoke(c =>
            {
                action(c);
                return true;
            });
        }

        /// <summary>The call's result, or the default when the feature is missing or the call fails.</summary>
        public T TryInvoke<T>(Func<DesignerContract, T> func)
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
