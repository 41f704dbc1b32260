using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Extensions
{
    /// <summary>
    /// Reads what an object repository entry holds, whether it is the modern entry or the bare
    /// target or application that older entries keep.
    /// </summary>
    internal static class ObjectRepositoryExtensions
    {
        /// <summary>
        /// Adds to the workflow the variables that the entry uses and the workflow lacks, each name
        /// once.
        /// </summary>
        public static void EnsureVariablesInContext(this IObjectReference reference, IVariablesProvider variablesProvider)
        {
            if (reference is not ObjectRepositoryData data || variablesProvider == null)
            {
                return;
            }

            var missing = (data.UsedVariables ?? new List<ObjectRepositoryVariable>())
                .Select(variable => variable.ToVariable())
                .Where(variable => variable.Type != null && !variablesProvider.TryGetVariable(variable.Name, out _))
                .GroupBy(variable => variable.Name)
                .Select(group => group.First())
                .ToList();

            if (missing.Count == 0)
            {
                return;
            }

            variablesProvider.AddVariables(missing);
            variablesProvider.SaveChanges(true);
        }

        /// <summary>
        /// Sets the selectors of the entry's target from their arguments, with the values of the
        /// variables the entry keeps.
        /// </summary>
        public static void ResolveSelectors(this IObjectReference reference)
        {
            reference.GetTargetAnchorable()?.ResolveSelectors(ServiceResolver.Get<IArgumentStringViewService>(), reference.GetVariablesProvider());
        }

        public static TargetAnchorable GetTargetAnchorable(this IObjectReference reference)
        {
            return reference switch
            {
                TargetAnchorable target => target,
                IObjectRepositoryTargetData data => data.TargetAnchorable,
                _ => null
            };
        }

        /// <summary>
        /// The entry with the given target in place of its own: a copy of a repository element,
        /// or the bare target for an entry that is only a target.
        /// </summary>
        public static IObjectReference FromTarget(this IObjectReference reference, ITargetAnchorable target)
        {
            if (reference is not ObjectRepositoryTargetData)
            {
                return target as IObjectReference;
            }

            var copy = (ObjectRepositoryTargetData)reference.ShallowCopy();
            copy.TargetAnchorable = target as TargetAnchorable;
            return copy;
        }

        public static TargetApp GetTargetApp(this IObjectReference reference)
        {
            return reference switch
            {
                TargetApp targetApp => targetApp,
                IObjectRepositoryScreenData data => data.TargetApp,
                _ => null
            };
        }

        /// <summary>
        /// The variables the entry keeps; none for an entry that keeps no variables.
        /// </summary>
        public static IVariablesProvider GetVariablesProvider(this IObjectReference reference)
        {
            return (reference as ObjectRepositoryData)?.GetVariablesProvider() ?? new DetachedVariablesProvider();
        }
    }
}
