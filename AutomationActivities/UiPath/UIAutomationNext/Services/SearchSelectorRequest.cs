/*
 * Abstract base for selector-based search requests, adding the selector string, the application's
 * screen location and a set of parent UI nodes.
 */
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Services
{
    internal abstract class SearchSelectorRequest : SearchRequest, ISearchSelectorRequest
    {
        public Point ApplicationLocation { get; set; }

        public string Selector { get; set; }

        public IEnumerable<IUiNodeX> ParentNodes { get; set; }
    }
}
