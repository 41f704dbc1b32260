namespace UiPath.UIAutomationNext.Enums
{
    public enum NWindowResize
    {
        /// <summary>
        /// None is 0, so an unset option leaves the window size as it is.
        /// </summary>
        None,
        Maximize,
        Minimize,
        Restore,
    }
}
