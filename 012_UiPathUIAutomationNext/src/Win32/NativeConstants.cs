namespace UiPath.UIAutomationNext.Win32
{
    /// <summary>
    /// Win32 message numbers.
    /// </summary>
    internal static class NativeConstants
    {
        public const int WM_GETICON = 0x007F;
    }
}
