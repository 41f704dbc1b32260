using System;

namespace UiPath.Shared.Text
{
    /// <summary>
    /// How alike two texts are, from 0 (nothing alike) to 1 (equal): one less the edit distance
    /// over the length of the longer text.
    /// </summary>
    internal static class PercentageLevenshtein
    {
        /// <summary>
        /// When the lengths alone keep the similarity under the threshold, that upper bound is
        /// returned without counting the edits; a threshold of 0 always counts them.
        /// </summary>
        public static double CalculateSimilarity(string first, string second, double threshold)
        {
            first ??= string.Empty;
            second ??= string.Empty;
            var longest = Math.Max(first.Length, second.Length);
            if (longest == 0)
            {
                return 1;
            }

            var bound = 1 - (double)Math.Abs(first.Length - second.Length) / longest;
            if (bound < threshold)
            {
                return bound;
            }

            return 1 - (double)Distance(first, second) / longest;
        }

        private static int Distance(string first, string second)
        {
            var previous = new int[second.Length + 1];
            var current = new int[second.Length + 1];
            for (var j = 0; j <= second.Length; j++)
            {
                previous[j] = j;
            }

            for (var i = 1; i <= first.Length; i++)
            {
                current[0] = i;
                for (var j = 1; j <= second.Length; j++)
                {
                    var cost = first[i - 1] == second[j - 1] ? 0 : 1;
                    current[j] = Math.Min(Math.Min(current[j - 1] + 1, previous[j] + 1), previous[j - 1] + cost);
                }

                (previous, current) = (current, previous);
            }

            return previous[second.Length];
        }
    }
}
