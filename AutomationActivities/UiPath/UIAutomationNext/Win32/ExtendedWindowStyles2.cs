namespace UiPath.UIAutomationNext.Win32
{
    /// <summary>
    /// Extended window style bits.
    /// </summary>
    internal enum ExtendedWindowStyles2
    {
        WS_EX_MDICHILD = 0x00000040
    }
}
