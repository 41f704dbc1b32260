using System.IO;
using System.Text.RegularExpressions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    /// <summary>
    /// The names the designers give an application: "Use Application: Notepad" on its card, the
    /// name alone in the lists of scopes.
    /// </summary>
    internal static class ITargetAppExtensions
    {
        private static readonly Regex s_attribute = new Regex(@"\b(title|app)\s*=\s*(['""])(.*?)\2", RegexOptions.IgnoreCase);

        /// <summary>
        /// The kind of card (remote, browser or application) and the application's name: the title
        /// of its window, else its executable, its page or its file.
        /// </summary>
        public static string GetDisplayName(this ITargetApp targetApp, bool isRemote)
        {
            var prefix = isRemote ? Resources.UseRemote
                : targetApp?.BrowserType is null or NBrowserType.None ? Resources.UseApplication
                : Resources.UseBrowser;
            var name = GetName(targetApp);
            return string.IsNullOrWhiteSpace(name) ? prefix : $"{prefix}: {name}";
        }

        /// <summary>
        /// The name of a scope: the given display name without its card prefix, else the
        /// application's name.
        /// </summary>
        public static string GetDisplayNameAsScope(this ITargetApp targetApp, string displayName)
        {
            return string.IsNullOrWhiteSpace(displayName) ? GetName(targetApp) : displayName.RemoveApplicationCardPrefix();
        }

        private static string GetName(ITargetApp targetApp)
        {
            string title = null, app = null;
            foreach (Match match in s_attribute.Matches(targetApp?.Selector ?? string.Empty))
            {
                if (match.Groups[1].Value.ToLowerInvariant() == "title")
                {
                    title ??= match.Groups[3].Value;
                }
                else
                {
                    app ??= match.Groups[3].Value;
                }
            }

            if (!string.IsNullOrWhiteSpace(title))
            {
                return title;
            }

            if (!string.IsNullOrWhiteSpace(app))
            {
                return app;
            }

            return !string.IsNullOrWhiteSpace(targetApp?.Url) ? targetApp.Url
                : string.IsNullOrWhiteSpace(targetApp?.FilePath) ? null : Path.GetFileName(targetApp.FilePath);
        }
    }
}
