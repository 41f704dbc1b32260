namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// How the selection screens present applications.
    /// </summary>
    internal static class UXSettings
    {
        /// <summary>
        /// An application is shown by its top-most window's area, when it has one.
        /// </summary>
        public static bool EnableApplicationTopMostArea { get; set; } = true;
    }
}
