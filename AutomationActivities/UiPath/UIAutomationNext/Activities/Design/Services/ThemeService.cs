using System.Windows;
using UiPath.Core;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// The name of the design host's theme, as the design registration read it at start.
    /// </summary>
    internal static class ThemeService
    {
        public static string Theme => Setup.Theme.ToString();

        /// <summary>
        /// Whether the host draws its windows in the Apollo look; the ribbon windows then hide
        /// their title bar and borders.
        /// </summary>
        public static bool UseApolloTheme { get; set; }

        /// <summary>
        /// A resource of the running application by key, or null when it has none of that type.
        /// </summary>
        public static T TryFindResource<T>(object key) where T : class => Application.Current?.TryFindResource(key) as T;
    }
}
