/*
 * Selector text search request: one parent node, the text to find, how text is read, and a
 * design-time rectangle.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Services
{
    internal class SearchTextBySelectorRequest : SearchSelectorRequest, ISearchTextBySelectorRequest
    {
        public IUiNodeX ParentNode { get; set; }

        public string Text { get; set; }

        public GetTextMethod TextMethod { get; set; }

        public Rectangle DesignTimeArea { get; set; }
    }
}
