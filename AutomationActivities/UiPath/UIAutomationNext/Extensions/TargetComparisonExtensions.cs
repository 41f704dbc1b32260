using System.Linq;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext.Extensions
{
    /// <summary>
    /// How two targets compare: by what finds them, or by where they were indicated; and whether a
    /// target is found by selectors only.
    /// </summary>
    internal static class TargetComparisonExtensions
    {
        /// <summary>The search steps that do not find a target by a selector.</summary>
        internal const TargetSearchSteps NonSelectorSteps =
            TargetSearchSteps.Image | TargetSearchSteps.ImageRecognition | TargetSearchSteps.ImageBase64
            | TargetSearchSteps.Cv | TargetSearchSteps.CvImageRecognition | TargetSearchSteps.ComputerVision
            | TargetSearchSteps.Ocr | TargetSearchSteps.NativeText | TargetSearchSteps.TextNative
            | TargetSearchSteps.TextFindAll | TargetSearchSteps.SemanticSearch | TargetSearchSteps.IAESearch;

        /// <summary>
        /// The same target: the same selectors, search steps and text, and, when asked, the same
        /// anchors and the same informative screenshot. Two missing targets are the same.
        /// </summary>
        public static bool AreEqual(this ITargetAnchorable target, ITargetAnchorable other, bool compareAnchors = true, bool compareScreenshot = true)
        {
            if (ReferenceEquals(target, other))
            {
                return true;
            }

            if (target == null || other == null
                || !SameSearch(target, other)
                || target.ScopeSelector != other.ScopeSelector
                || compareScreenshot && target.InformativeScreenshot != other.InformativeScreenshot)
            {
                return false;
            }

            if (!compareAnchors)
            {
                return true;
            }

            var anchors = target.GetAnchors()?.ToList() ?? new System.Collections.Generic.List<ITarget>();
            var otherAnchors = other.GetAnchors()?.ToList() ?? new System.Collections.Generic.List<ITarget>();
            return anchors.Count == otherAnchors.Count && anchors.Zip(otherAnchors, SameSearch).All(same => same);
        }

        /// <summary>
        /// Indicated at the same place, and so are their anchors, in order; a target indicated
        /// nowhere is at no one's place.
        /// </summary>
        public static bool IsEqualByPosition(this ITarget target, ITarget other)
        {
            if (target == null || other == null || target.DesignTimeRectangle.IsEmpty || target.DesignTimeRectangle != other.DesignTimeRectangle)
            {
                return false;
            }

            var anchors = target.GetAnchors()?.ToList() ?? new System.Collections.Generic.List<ITarget>();
            var otherAnchors = other.GetAnchors()?.ToList() ?? new System.Collections.Generic.List<ITarget>();
            return anchors.Count == otherAnchors.Count
                   && anchors.Zip(otherAnchors, (a, b) => a.DesignTimeRectangle == b.DesignTimeRectangle).All(same => same);
        }

        /// <summary>
        /// A target found by its own selectors only; a target that is no anchorable target is not.
        /// </summary>
        public static bool IsSelfSelectorBased(this ITarget target) => (target as ITargetAnchorable).IsSelfSelectorBased();

        /// <summary>
        /// Found by its own selectors only: a selector search is valid and no image, computer
        /// vision, text or semantic search is.
        /// </summary>
        public static bool IsSelfSelectorBased(this ITargetAnchorable target)
        {
            if (target == null)
            {
                return false;
            }

            var valid = target.GetValidSearchStepsEnumerable().Aggregate(TargetSearchSteps.None, (all, step) => all | step);
            return valid != TargetSearchSteps.None && (valid & NonSelectorSteps) == TargetSearchSteps.None;
        }

        private static bool SameSearch(ITarget target, ITarget other) =>
            target.FullSelector == other.FullSelector
            && target.FuzzySelector == other.FuzzySelector
            && target.SearchSteps == other.SearchSteps
            && target.Text == other.Text;
    }
}
