namespace UiPath.UIAutomationNext.Enums
{
    public enum NAppCloseMode
    {
        IfOpenedByActivity,
        Never,
        Always,
        /// <summary>
        /// NeverClose is the same value as Never, not a separate mode.
        /// </summary>
        NeverClose = Never,
        Close,
        DoNotClose,
        NoOperation,
        StudioDefault,
    }
}
