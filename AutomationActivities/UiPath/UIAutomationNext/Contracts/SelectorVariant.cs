using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Represents a selector variant that is generated from
    /// some initial selector.
    /// </summary>
    internal class SelectorVariant
    {
        /// <summary>
        /// Instantiates a new <see cref="SelectorVariant"/>
        /// </summary>
        /// <param name="selector">The generated selector.</param>
        /// <param name="variantType">The method through which it was generated.</param>
        public SelectorVariant(string selector, SelectorVariantType variantType)
        {
            // Neither value is checked, so a null selector is stored as given and VariantType
            // records how it was produced.
            Selector = selector;
            VariantType = variantType;
        }

        /// <summary>
        /// The generated selector variant.
        /// </summary>
        public string Selector { get; }

        /// <summary>
        /// The method used to generate the selector variant.
        /// </summary>
        public SelectorVariantType VariantType { get; }
    }
}
