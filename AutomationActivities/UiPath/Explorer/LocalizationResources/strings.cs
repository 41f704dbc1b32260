using System.Globalization;
using System.Resources;

namespace UiPath.Explorer.LocalizationResources
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings (strings.resx).
    /// </summary>
    internal class strings
    {
        /// <summary>
        /// Created on first use and then reused for every later lookup.
        /// </summary>
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager("UiPath.Explorer.LocalizationResources.strings", typeof(strings).Assembly);

        /// <summary>
        /// When null, each lookup uses the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null when the key is absent for the culture and all its fallbacks.
        /// </summary>
        internal static string EventInspectionTool_JsonConverter_NoDataText =>
            ResourceManager.GetString(nameof(EventInspectionTool_JsonConverter_NoDataText), Culture);

        internal static string EventInspectionTool_JsonConverter_InvalidDataText =>
            ResourceManager.GetString(nameof(EventInspectionTool_JsonConverter_InvalidDataText), Culture);
    }
}
