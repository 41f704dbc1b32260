namespace UiPath.UIAutomationNext.Win32
{
    /// <summary>
    /// The window values read through GetWindowLong.
    /// </summary>
    internal enum GetWindowLongFlags
    {
        GWL_EXSTYLE = -20
    }
}
