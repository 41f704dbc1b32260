using UiPath.Core;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// The name of the design host's theme, as the design registration read it at start.
    /// </summary>
    internal static class ThemeService
    {
        public static string Theme => Setup.Theme.ToString();
    }
}
