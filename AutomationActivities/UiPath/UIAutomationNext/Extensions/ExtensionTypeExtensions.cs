using System.Reflection;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class ExtensionTypeExtensions
    {
        /// <summary>
        /// The address of the extension's documentation topic; null when the extension has none.
        /// </summary>
        public static string GetDocumentationLink(this ExtensionType extensionType)
        {
            var link = typeof(ExtensionType).GetField(extensionType.ToString())?.GetCustomAttribute<DocumentationLinkAttribute>();
            return link is null ? null : Documentation.GetUrl(link.Topic, link.Domain);
        }
    }
}
