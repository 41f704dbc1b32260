using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The nodes that one selector of a multiple search matched.
    /// </summary>
    internal class UiNodeMatchesResponse
    {
        public IUiNodeXMatch[] Matches { get; set; }
    }
}
