using System;
using System.IO;
using UiPath.UIAutomationCore.Services;

namespace UiPath.UIAutomationNext.Enums
{
    internal static class NBrowserTypeExtensions
    {
        public static string GetCmdLineArgsForUserDataFolder(this NBrowserType browserType, string userDataFolder)
        {
            // Null or empty folder means no switch is passed.
            if (userDataFolder.IsNullOrEmpty())
            {
                return string.Empty;
            }

            // Edge takes the Chromium switch only when Edge Chromium is installed. Other Edge
            // setups, and browsers other than Firefox, get no switch.
            if ((browserType == NBrowserType.Chrome) || ((browserType == NBrowserType.Edge) && BrowserHelper.IsEdgeChromiumInstalled))
            {
                // The path is wrapped in quotes so folders with spaces stay a single argument,
                // e.g. --user-data-dir="C:\A B".
                return $@"--user-data-dir=""{userDataFolder}""";
            }
            else if (browserType == NBrowserType.Firefox)
            {
                return $@"-profile ""{userDataFolder}""";
            }

            return string.Empty;
        }

        public static string GetUserDataFolderPath(this NBrowserType browserType)
        {
            // The path is made unique per browser by the enum name, e.g. ...\UiPath\PIP Browser
            // Profiles\Chrome.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UiPath", "PIP Browser Profiles", browserType.ToString());
        }

        /// <summary>
        /// The interaction mode that the browser can run: a mode that drives the browser through
        /// its Chromium interfaces becomes Simulate in a browser that has none; any other mode, or
        /// no browser, keeps its mode.
        /// </summary>
        public static NInteractionMode GetCompatibleInteractionMode(this NBrowserType browserType, NInteractionMode interactionMode) =>
            browserType is NBrowserType.None or NBrowserType.Default || browserType.IsChromium()
                || interactionMode is not (NInteractionMode.Instantaneous or NInteractionMode.Debugger or NInteractionMode.Background or NInteractionMode.BackgroundResilient)
                ? interactionMode
                : NInteractionMode.Simulate;

        public static bool IsChromium(this NBrowserType browserType) =>
            browserType is NBrowserType.Chrome or NBrowserType.Edge or NBrowserType.ChromeForTesting;

        /// <summary>
        /// Whether the browser disables the sections of a date input that its minimum and maximum
        /// leave no choice in; the Chromium browsers do.
        /// </summary>
        public static bool SupportsDateTimeDisabledSections(this NBrowserType browserType) => browserType.IsChromium();

        /// <summary>
        /// Whether the browser's extension is still a preview: Safari's, the one browser extension
        /// that has no install command of its own (see ExtensionType).
        /// </summary>
        public static bool IsExtensionInPreview(this NBrowserType browserType) => browserType == NBrowserType.Safari;

        /// <summary>
        /// The extension that the driver talks to the browser through; none for browsers without one.
        /// </summary>
        public static ExtensionType GetExtensionType(this NBrowserType browserType) => browserType switch
        {
            NBrowserType.Chrome or NBrowserType.ChromeForTesting => ExtensionType.Chrome,
            NBrowserType.Firefox => ExtensionType.Firefox,
            NBrowserType.Edge => ExtensionType.EdgeChromium,
            _ => ExtensionType.None,
        };
    }
}
