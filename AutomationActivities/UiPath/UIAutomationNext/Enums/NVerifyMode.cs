namespace UiPath.UIAutomationNext.Enums
{
    public enum NVerifyMode
    {
        Appears,
        Disappears,
        /// <summary>
        /// Disappear is an alias of Disappears, so TextChanges is still 2.
        /// </summary>
        Disappear = Disappears,
        TextChanges,
        ImageChanges,
    }
}
