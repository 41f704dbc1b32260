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
        public static TargetAnchorable GetTargetAnchorable(this IObjectReference reference)
        {
            return reference switch
            {
                TargetAnchorable target => target,
                IObjectRepositoryTargetData data => data.TargetAnchorable,
                _ => null
            };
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
