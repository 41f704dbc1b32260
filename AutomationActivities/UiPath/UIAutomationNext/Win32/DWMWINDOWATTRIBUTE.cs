namespace UiPath.UIAutomationNext.Win32
{
    /// <summary>
    /// The window attributes read through DwmGetWindowAttribute.
    /// </summary>
    internal enum DWMWINDOWATTRIBUTE
    {
        DWMWA_EXTENDED_FRAME_BOUNDS = 9
    }
}
