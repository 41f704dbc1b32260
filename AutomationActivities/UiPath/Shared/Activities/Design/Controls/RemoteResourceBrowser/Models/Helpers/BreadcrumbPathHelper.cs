using System.Collections.Generic;
using System.Linq;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models.Helpers
{
    /// <summary>
    /// Breadcrumb control helper class
    /// </summary>
    public static class BreadcrumbPathHelper
    {
        /// <summary>
        /// The path separator used for display
        /// </summary>
        public const string PathSeparatorForDisplay = ">";
        /// <summary>
        /// The path separator used by the BE
        /// </summary>
        public const string PathSeparator = "/";
        /// <summary>
        /// Returns the string representation of the selected breadcrumb items
        /// </summary>
        /// <param name="breadcrumbItems">The selected breadcrumbItems as list</param>
        public static string GetBreadcrumbsPathForDisplay(IEnumerable<RemoteLocation> breadcrumbItems)
        {
            var result = "";
            // A null or empty sequence yields an empty string rather than a bare separator.
            if (breadcrumbItems.IsNullOrEmpty())
                return result;

            result = string.Join(PathSeparatorForDisplay,
                breadcrumbItems.Select(c => c.Name).ToArray());

            // The trailing separator marks the path as a folder, so names A and B give "A>B>".
            result += PathSeparatorForDisplay;

            return result;
        }
        /// <summary>
        /// Returns the string representation of the selected breadcrumb items
        /// </summary>
        /// <param name="breadcrumbItems">The selected breadcrumbItems as list</param>
        public static string GetBreadcrumbsFolderPath(IEnumerable<RemoteLocation> breadcrumbItems)
        {
            var result = "";
            // A null or empty sequence yields an empty string, which stands for the root folder.
            if (breadcrumbItems.IsNullOrEmpty())
                return result;

            result = string.Join(PathSeparator,
                breadcrumbItems.Select(c => c.Name).ToArray());

            // Names A and B give "A/B/", which always ends with the separator.
            result += PathSeparator;

            return result;
        }
    }
}
