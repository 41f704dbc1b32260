using System.Collections.Generic;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Represents a request to create a series of selector variants
    /// </summary>
    internal class SelectorVariantRequest : ISelectorVariantRequest
    {
        /// <inheritdoc />
        public string Selector { get; set; }

        /// <inheritdoc />
        public string Url { get; set; }

        /// <inheritdoc />
        public bool IsBrowser { get; set; }

        /// <inheritdoc />
        public IEnumerable<SelectorVariantType> VariantTypes { get; set; }

        /// <inheritdoc />
        public ISelectorVariantRequest UpdateSelector(string selector)
        {
            // MemberwiseClone copies references, so the clone shares the same VariantTypes
            // sequence object; only Selector differs from the source request.
            var request = (SelectorVariantRequest) MemberwiseClone();
            request.Selector = selector;
            return request;
        }
    }
}
