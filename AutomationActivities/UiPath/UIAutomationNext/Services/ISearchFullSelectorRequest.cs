/*
 * Selector search request with one added flag, IsEmptyAreaValid.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
	internal interface ISearchFullSelectorRequest : ISearchSelectorRequest, ISearchRequest
	{
		bool IsEmptyAreaValid { get; }
	}
}
