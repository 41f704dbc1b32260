namespace UiPath.UIAutomationNext.Enums
{
    public enum FocusNodeStrategy
    {
        /// <summary>
        /// AppCard is 0, so it is the strategy when none is set.
        /// </summary>
        AppCard,
        Semantics,
    }
}
