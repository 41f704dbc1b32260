/*
 * Fuzzy selector search request: the text to find, how text is read, a cap on results and the
 * required accuracy.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Services
{
    internal class SearchFuzzySelectorRequest : SearchSelectorRequest, ISearchFuzzySelectorRequest
    {
        public string Text { get; set; }

        public GetTextMethod TextMethod { get; set; }

        public int MaxResults { get; set; }

        public double Accuracy { get; set; }
    }
}
