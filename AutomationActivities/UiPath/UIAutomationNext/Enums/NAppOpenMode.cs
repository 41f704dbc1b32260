namespace UiPath.UIAutomationNext.Enums
{
    public enum NAppOpenMode
    {
        /// <summary>
        /// OpenIfNotOpen is 0, the open mode when none is set.
        /// </summary>
        OpenIfNotOpen,
        NeverOpen,
        Auto,
        Attach,
        UseExisting,
        Focus,
        Browser,
    }
}
