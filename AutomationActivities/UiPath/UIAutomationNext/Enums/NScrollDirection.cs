namespace UiPath.UIAutomationNext.Enums
{
    public enum NScrollDirection
    {
        /// <summary>
        /// Down is 0, so an unset direction scrolls down.
        /// </summary>
        Down,
        Up,
    }
}
