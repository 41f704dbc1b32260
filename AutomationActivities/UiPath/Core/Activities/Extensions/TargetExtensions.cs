using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Extensions;
using TargetAnchorable = UiPath.UIAutomationNext.Activities.TargetAnchorable;

namespace UiPath.Core.Activities.Extensions
{
    /// <summary>
    /// A classic target as the object repository keeps it: an element entry whose target holds the
    /// classic selector, screenshot and link.
    /// </summary>
    internal static class TargetExtensions
    {
        public static bool HasObjectLibraryContent(this Target target) => !string.IsNullOrEmpty(target?.Reference);

        public static IObjectReference ToObjectReference(this Target target)
        {
            return ObjectRepositoryTargetData.FromTarget(new TargetAnchorable
            {
                FullSelectorArgument = target.Selector,
                InformativeScreenshot = target.InformativeScreenshot,
                Reference = target.Reference,
                ContentHash = target.ContentHash,
            });
        }

        /// <summary>
        /// The classic target of a repository entry, of a bare target or of a classic target; null
        /// for an entry that holds no target.
        /// </summary>
        public static object FromObjectReference(this IObjectReference reference)
        {
            if (reference is Target target)
            {
                return target;
            }

            var anchorable = reference?.GetTargetAnchorable();
            return anchorable == null
                ? null
                : new Target
                {
                    Selector = anchorable.FullSelectorArgument,
                    InformativeScreenshot = anchorable.InformativeScreenshot,
                    Reference = reference.Reference,
                    ContentHash = reference.ContentHash,
                };
        }
    }
}
