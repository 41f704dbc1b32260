/*
 * Text search over a supplied scrape result, with fuzzy matching switched on or off and given a
 * threshold.
 */
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
	internal interface ISearchTextRequest : ISearchRequest
	{
		string Text { get; }

		bool IsFuzzyEnabled { get; }

		double FuzzyThreshold { get; }

		ScrapeResultModel ScrapeResult { get; }
	}
}
