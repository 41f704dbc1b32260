using System.Activities;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    internal static class TargetExtensions
    {
        /// <summary>
        /// The target first, then its anchors in order; nothing for a null target.
        /// </summary>
        public static IEnumerable<ITarget> GetTargetAndAnchors(this ITarget target)
        {
            if (target is null)
            {
                yield break;
            }

            yield return target;
            foreach (var anchor in target.GetAnchors())
            {
                yield return anchor;
            }
        }

        /// <summary>
        /// The target can be found with its application in the background: none of its search
        /// steps, or its anchors', looks at the screen.
        /// </summary>
        public static bool CanExecuteInBackground(this ITarget target) =>
            target.GetTargetAndAnchors().All(t => !t.IsEnabled(TargetSearchSteps.Image) && !t.IsEnabled(TargetSearchSteps.ComputerVision));

        /// <summary>
        /// The target's image is searched for: by the image search step, or by a computer vision
        /// template.
        /// </summary>
        public static bool IsImageBase64Used(this ITarget target) =>
            target.IsEnabled(TargetSearchSteps.Image) || target.TargetType == TargetType.ComputerVision && target.CvType == UIVisionCategoryType.Template;

        /// <summary>
        /// Turns the search step off when the target has other steps left; false when it is the
        /// only one, which stays on.
        /// </summary>
        public static bool TryDisable(this ITarget target, TargetSearchSteps step)
        {
            if (!target.IsEnabled(step) || target.SearchSteps == step)
            {
                return false;
            }

            target.Disable(step);
            return true;
        }

        /// <summary>
        /// The target itself, not one of its anchors.
        /// </summary>
        public static bool IsTarget(this ITarget target) => !target.IsAnchor();

        /// <summary>
        /// Sets the selectors of the target from their arguments, with the values of the variables
        /// put in: the scope selector of an anchorable target, and the partial and fuzzy selectors
        /// of the target and, unless told otherwise, of its anchors. Gives the variables that have
        /// no value.
        /// </summary>
        public static IEnumerable<string> ResolveSelectors(this IArgumentTarget target, IArgumentStringViewService argumentStringViewService,
            IVariablesProvider variablesProvider, bool resolveAnchors = true)
        {
            var undefinedVariables = new List<string>();

            string Resolve(InArgument<string> argument)
            {
                var resolved = argumentStringViewService.StringViewToStringViewResolved(
                    argumentStringViewService.ArgumentToStringView(argument), variablesProvider, out var undefined);
                undefinedVariables.AddRange(undefined ?? Enumerable.Empty<string>());
                return resolved;
            }

            if (target is ITargetAnchorable anchorable)
            {
                anchorable.ScopeSelector = Resolve(anchorable.ScopeSelectorArgument);
            }

            var targets = resolveAnchors ? target.GetTargetAndAnchors().OfType<IArgumentTarget>() : new[] { target };
            foreach (var item in targets)
            {
                item.PartialSelector = Resolve(item.FullSelectorArgument);
                item.FuzzyPartialSelector = Resolve(item.FuzzySelectorArgument);
            }

            return undefinedVariables.Distinct().ToList();
        }
    }
}
