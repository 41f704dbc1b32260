namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// The method through which a selector variant was generated.
    /// </summary>
    internal enum SelectorVariantType
    {
    }
}
