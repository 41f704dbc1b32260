namespace UiPath.UIAutomationNext.Win32
{
    /// <summary>
    /// Titles of windows that the system shows.
    /// </summary>
    internal static class WindowConstants
    {
        internal static class UWPApps
        {
            /// <summary>
            /// The core windows of the shell that open over the applications, in the order they are checked.
            /// </summary>
            public static readonly string[] SystemWindowsNames =
            {
                "Start",
                "Search",
                "Action center",
                "Notification Center",
                "Quick settings",
                "Task View",
                "Cortana",
            };
        }
    }
}
