using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// How a fuzzy selector search relaxes its selector: whether it accepts approximate values,
    /// and which attributes it keeps exact.
    /// </summary>
    internal class FuzzyOptions
    {
        public bool EnableApproximateMatches { get; set; }

        public ISet<string> DisableFuzzifyAttributes { get; set; }

        public static FuzzyOptions WithApproximateMatches() => new() { EnableApproximateMatches = true };
    }
}
