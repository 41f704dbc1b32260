/*
 * Selector request that adds one ParentNode beside the inherited ParentNodes.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
	internal interface ISearchPartialSelectorRequest : ISearchSelectorRequest, ISearchRequest
	{
		IUiNodeX ParentNode { get; }
	}
}
