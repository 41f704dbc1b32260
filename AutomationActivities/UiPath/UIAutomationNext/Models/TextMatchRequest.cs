using System.Collections.Generic;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// A text to look for among candidate texts, the ways it may match, and the headers that the
    /// semantic matching server needs.
    /// </summary>
    internal class TextMatchRequest
    {
        public string Needle { get; set; }

        public IList<string> Haystack { get; set; } = new List<string>();

        public TextMatchMethods TextMatchMethod { get; set; } = TextMatchMethods.Fuzzy;

        public IReadOnlyDictionary<string, string> SemanticHeaders { get; set; }
    }
}
