/*
 * Selector search request that also carries one parent UI node.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    internal class SearchPartialSelectorRequest : SearchSelectorRequest, ISearchPartialSelectorRequest
    {
        public IUiNodeX ParentNode { get; set; }
    }
}
