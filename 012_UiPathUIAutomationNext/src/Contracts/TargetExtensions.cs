using System.Collections.Generic;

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
    }
}
