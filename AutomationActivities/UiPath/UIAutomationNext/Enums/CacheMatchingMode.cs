namespace UiPath.UIAutomationNext.Enums
{
    public enum CacheMatchingMode
    {
        /// <summary>
        /// CacheContains is 0, the mode of a value that was never set.
        /// </summary>
        CacheContains,
        DifferentImage,
    }
}
