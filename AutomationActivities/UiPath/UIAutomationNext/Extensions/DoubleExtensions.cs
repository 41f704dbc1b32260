using System;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class DoubleExtensions
    {
        /// <summary>
        /// Equal within a millionth, so that scores computed by different roads still compare.
        /// </summary>
        public static bool AreEqual(this double d1, double d2) => Math.Abs(d1 - d2) < 1e-6;

        public static bool IsEqual(this double d1, double d2)
        {
            // Counts as equal only when the difference is at most the smallest positive double, so
            // this is effectively exact equality.
            return Math.Abs(d1 - d2) <= double.Epsilon;
        }

        /// <summary>
        /// Both bounds are inclusive. If min is greater than max, this always returns false.
        /// </summary>
        public static bool IsInInterval(this double source, double min, double max)
        {
            return source >= min && source <= max;
        }

        public static int SecondsToMilliseconds(this double seconds) => (int)(seconds * 1000);

        public static int SecondsToMilliseconds(this int seconds) => seconds * 1000;

        /// <summary>
        /// Whether the smaller of two sizes is at least the threshold share of the larger, as the
        /// widths 90 and 100 are at the default 0.9.
        /// </summary>
        public static bool IsSimilar(this int value, int other, double threshold = 0.9) =>
            value == other || (Math.Max(value, other) > 0 && Math.Min(value, other) / (double)Math.Max(value, other) >= threshold);
    }
}
