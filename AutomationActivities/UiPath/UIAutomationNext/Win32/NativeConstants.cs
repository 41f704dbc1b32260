namespace UiPath.UIAutomationNext.Win32
{
    /// <summary>
    /// Win32 message numbers.
    /// </summary>
    internal static class NativeConstants
    {
        public const int WM_GETICON = 0x007F;

        public const int GWL_STYLE = -16;

        /// <summary>
        /// unchecked keeps the high bit as a negative int, matching GetWindowLong's signed result.
        /// </summary>
        public const int WS_POPUP = unchecked((int)0x80000000);

        public const int WS_EX_TOPMOST = 0x00000008;

        public const uint GW_OWNER = 4;

        public const uint TH32CS_SNAPPROCESS = 0x00000002;
    }
}
