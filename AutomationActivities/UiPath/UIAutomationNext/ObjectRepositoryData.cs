using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// The content that the object repository keeps for a screen or an element: the object itself
    /// and the variables its arguments use, so that it can be resolved outside the workflow it came
    /// from.
    /// </summary>
    public abstract class ObjectRepositoryData : IObjectReference
    {
        public string Reference { get; set; }

        public string ContentHash { get; set; }

        public List<ObjectRepositoryVariable> UsedVariables { get; set; } = new();

        /// <summary>The string arguments whose variables are kept.</summary>
        protected abstract IEnumerable<InArgument<string>> GetArguments();

        /// <summary>
        /// Keeps, from the given variables, the ones that the arguments use; a used name that the
        /// provider does not know is left out.
        /// </summary>
        internal void UpdateUsedVariables(IVariablesProvider variablesProvider)
        {
            var stringViewService = ServiceResolver.Get<IArgumentStringViewService>();
            var names = GetArguments()
                .Where(argument => argument != null)
                .SelectMany(stringViewService.GetUsedVariables)
                .Distinct();

            var used = new List<ObjectRepositoryVariable>();
            foreach (var name in names)
            {
                if (variablesProvider != null && variablesProvider.TryGetVariable(name, out var variable))
                {
                    used.Add(ObjectRepositoryVariable.FromVariable(variable));
                }
            }

            UsedVariables = used;
        }

        /// <summary>
        /// The kept variables, detached from any workflow.
        /// </summary>
        internal IVariablesProvider GetVariablesProvider()
        {
            var provider = new DetachedVariablesProvider();
            provider.AddVariables((UsedVariables ?? new List<ObjectRepositoryVariable>()).Select(v => v.ToVariable()));
            return provider;
        }

        IObjectReference IObjectReference.ShallowCopy() => (IObjectReference)MemberwiseClone();
    }
}
