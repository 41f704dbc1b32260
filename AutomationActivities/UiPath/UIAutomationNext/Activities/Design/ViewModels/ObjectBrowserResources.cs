using System.Collections.Generic;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Shared.ObjectLibrary;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// The object library texts of the classic targets, windows, browsers and images.
    /// </summary>
    internal class ObjectBrowserResources : IObjectBrowserResources
    {
        /// <summary>
        /// Keys are type names as plain strings and match with case. A renamed type no longer
        /// matches, and its raw name is shown instead.
        /// </summary>
        private static readonly Dictionary<string, string> s_contentDisplayNames = new Dictionary<string, string>
        {
            ["TargetAnchorable"] = UiPath_Core_Activities_Design.ObjectContentDisplayNameTarget,
            ["PartialTarget"] = UiPath_Core_Activities_Design.ObjectContentDisplayNamePartialTarget,
            ["TargetWindow"] = UiPath_Core_Activities_Design.ObjectContentDisplayNameWindow,
            ["TargetBrowser"] = UiPath_Core_Activities_Design.ObjectContentDisplayNameBrowser,
            ["OpenTargetBrowser"] = UiPath_Core_Activities_Design.ObjectContentDisplayNameOpenBrowser,
            ["TargetApplication"] = UiPath_Core_Activities_Design.ObjectContentDisplayNameApplication,
            ["ImageTarget"] = UiPath_Core_Activities_Design.ObjectContentDisplayNameImageTarget,
        };

        /// <summary>
        /// Each text is read from the resources on every access, so it follows the current UI
        /// culture.
        /// </summary>
        public string UIElementText => UiPath_Core_Activities_Design.ObjectBrowserUIElementText;

        public string UIDescriptorText => UiPath_Core_Activities_Design.ObjectBrowserUIDescriptorText;

        public string ScreenText => UiPath_Core_Activities_Design.ObjectBrowserScreenText;

        public string ApplicationText => UiPath_Core_Activities_Design.ObjectBrowserApplicationText;

        public string CanBeLinkedTooltipText => UiPath_Core_Activities_Design.ObjectBrowserCanBeLinkedTooltipText;

        public string NotLinkedTooltipText => UiPath_Core_Activities_Design.ObjectBrowserNotLinkedTooltipText;

        public string DropHereText => UiPath_Core_Activities_Design.ObjectBrowserDropHereText;

        /// <summary>
        /// The display name of a kind of content; the content name itself when it is not one of these.
        /// </summary>
        public string GetContentDisplayName(string contentName)
        {
            // Null is checked first because TryGetValue throws on a null key. A null name comes
            // back as null.
            return contentName != null && s_contentDisplayNames.TryGetValue(contentName, out var name) ? name : contentName;
        }
    }
}
