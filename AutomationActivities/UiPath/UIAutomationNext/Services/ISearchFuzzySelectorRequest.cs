/*
 * Selector request for fuzzy search, adding a result cap, an accuracy, and text with its reading
 * method.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Services
{
	internal interface ISearchFuzzySelectorRequest : ISearchSelectorRequest, ISearchRequest
	{
		int MaxResults { get; }

		double Accuracy { get; }

		string Text { get; }

		GetTextMethod TextMethod { get; }
	}
}
