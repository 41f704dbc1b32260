namespace UiPath.UIAutomationNext.Enums
{
    public enum NClickMode
    {
        None,
        Click,
        DoubleClick,
        DoNotClick,
        /// <summary>
        /// No is an alias of DoNotClick, not a distinct value.
        /// </summary>
        No = DoNotClick,
    }
}
