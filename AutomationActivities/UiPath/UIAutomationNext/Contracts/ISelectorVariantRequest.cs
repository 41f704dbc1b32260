using System.Collections.Generic;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A request to generate selector variants of one selector.
    /// </summary>
    internal interface ISelectorVariantRequest
    {
        string Selector { get; }

        string Url { get; }

        bool IsBrowser { get; }

        IEnumerable<SelectorVariantType> VariantTypes { get; }

        /// <summary>
        /// A copy of this request for another selector.
        /// </summary>
        ISelectorVariantRequest UpdateSelector(string selector);
    }
}
