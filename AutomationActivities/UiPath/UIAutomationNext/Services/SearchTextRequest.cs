/*
 * Text search request with the text to find, a fuzzy switch and threshold, and a scrape result.
 */
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    internal class SearchTextRequest : SearchRequest, ISearchTextRequest
    {
        public string Text { get; set; }

        public bool IsFuzzyEnabled { get; set; }

        public double FuzzyThreshold { get; set; }

        public ScrapeResultModel ScrapeResult { get; set; }
    }
}
