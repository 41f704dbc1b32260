/*
 * Null counts as empty; a non-Exact position never does; an Exact one does only when X and Y are
 * both empty or default.
 */
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext
{
    internal static class PointOffsetExtensions
    {
        public static bool IsNullOrEmpty(this PointOffset pointOffset)
        {
            if (pointOffset is null) return true;

            if (pointOffset.Position != NPosition.Exact) return false;

            if (!pointOffset.X.IsEmptyOrDefault(default)) return false;
            if (!pointOffset.Y.IsEmptyOrDefault(default)) return false;

            return true;
        }
    }
}
