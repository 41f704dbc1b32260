using System;

namespace UiPath.Shared
{
    internal static class MathUtils
    {
        /// <summary>
        /// How alike two counts are, from 0 to 1: the smaller over the larger, 1 when both are 0.
        /// </summary>
        public static double GetSimilarity(int current, int previous)
        {
            var larger = Math.Max(Math.Abs(current), Math.Abs(previous));
            return larger == 0 ? 1 : (double)Math.Min(Math.Abs(current), Math.Abs(previous)) / larger;
        }
    }
}
