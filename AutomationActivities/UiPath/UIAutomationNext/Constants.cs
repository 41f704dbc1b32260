using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// Fixed lists that the activities and their designers share.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The color that an element is highlighted in when no other is picked.
        /// </summary>
        public static readonly System.Drawing.Color DefaultHighlightColor = System.Drawing.Color.Red;

        /// <summary>
        /// The buttons that close a popup, in the order they are tried, as the recovery that closes
        /// popups tries them.
        /// </summary>
        public static readonly string[] DefaultPopupButtons = { "Close", "Cancel", "Reject", "Decline", "No", "Yes", "Ok", "Accept" };

        /// <summary>
        /// The browsers that a run may be switched to; Default leaves the choice to the robot's
        /// settings.
        /// </summary>
        public static readonly NBrowserType[] RuntimeBrowserTypes =
        {
            NBrowserType.Default,
            NBrowserType.Chrome,
            NBrowserType.Edge,
            NBrowserType.Firefox,
            NBrowserType.ChromeForTesting,
        };

        /// <summary>
        /// The browsers whose pages the semantic activities can read and fill.
        /// </summary>
        public static readonly NBrowserType[] SemanticRuntimeBrowserTypes =
        {
            NBrowserType.Chrome,
            NBrowserType.Edge,
            NBrowserType.ChromeForTesting,
        };
    }
}
