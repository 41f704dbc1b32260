// Stand-in for the UI automation design tools' syntax editor helper (outside code): the code
// editors' colours follow the design host's theme; after LoadDarkTheme the editors made from then
// on take the dark colours.
namespace UiPath.UIAutomation.Activities.Design.Tools
{
    public static class SyntaxEditorHelper
    {
        /// <summary>
        /// Whether the dark colours were loaded.
        /// </summary>
        public static bool IsDarkThemeLoaded { get; private set; }

        public static void LoadDarkTheme()
        {
            IsDarkThemeLoaded = true;
        }
    }
}
