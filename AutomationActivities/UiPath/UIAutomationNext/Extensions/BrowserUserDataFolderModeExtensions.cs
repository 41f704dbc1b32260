/*
 * Builds the user-data-folder part of a browser command line from the folder mode. DefaultFolder
 * adds nothing. A custom folder, or picture-in-picture mode when no mode is set, selects a folder.
 */
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class BrowserUserDataFolderModeExtensions
    {
        public static string GetCmdLineArguments(this BrowserUserDataFolderMode mode, NBrowserType type, string userDataFolderPath)
        {
            if (mode == BrowserUserDataFolderMode.DefaultFolder)
            {
                return string.Empty;
            }

            string folderPath = null;
            // With CustomFolder and an empty path on Chrome, the folder becomes the per-browser
            // PIP Browser Profiles folder under LocalApplicationData. For None without
            // picture-in-picture, folderPath stays null, and the call below then returns an empty
            // string.
            if (mode == BrowserUserDataFolderMode.CustomFolder || (mode == BrowserUserDataFolderMode.None && IsBrowserPipModeEnabled()))
            {
                folderPath = userDataFolderPath.IsNullOrEmpty()
                        ? type.GetUserDataFolderPath()
                        : userDataFolderPath;
            }

            return type.GetCmdLineArgsForUserDataFolder(folderPath);
        }

        private static bool IsBrowserPipModeEnabled()
        {
            return PictureInPictureService.Instance.IsPipModeEnabled();
        }
    }
}
