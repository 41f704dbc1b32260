namespace UiPath.UIAutomationNext.Enums
{
    [System.Flags]
    public enum NKeyModifiers
    {
        /// <summary>
        /// The flags combine; for example, Ctrl | Shift is 6.
        /// </summary>
        None = 0,
        Alt = 1 << 0,
        Ctrl = 1 << 1,
        Shift = 1 << 2,
    }
}
