/*
 * Selector search request with a flag that accepts an empty area as valid.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    internal class SearchFullSelectorRequest : SearchSelectorRequest, ISearchFullSelectorRequest
    {
        public bool IsEmptyAreaValid { get; set; }
    }
}
