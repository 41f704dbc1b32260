/*
 * Translates between subsystem names and the tag names used to build selector fragments, and tells
 * whether a subsystem is a web page. The forward map is keyed by the public constants, and the
 * reverse map is built by inverting it, so both always hold the same nine pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UiPath.UIAutomationNext.Contracts
{
    internal static class UiSubsystem
    {
        #region Private fields

        private static readonly Dictionary<string, string> s_subsystemToTagMapping =
            new Dictionary<string, string>
            {
                {ActiveAccessibility, "ctrl"},
                {Html, "html"},
                {Java, "java"},
                {UIA, "uia"},
                {Silverlight, "silverlight"},
                {Web, "webctrl"},
                {Win32, "wnd"},
                {Sap, "sap"},
                {Rdp, "rdp"}
            };

        /// <summary>
        /// Built from the field above, so it must stay declared after it, because static
        /// initializers run in text order. ToDictionary throws on a repeated tag, so every tag must
        /// be unique.
        /// </summary>
        private static readonly Dictionary<string, string> s_tagToSubsystemMapping = s_subsystemToTagMapping
            .ToDictionary(p => p.Value, p => p.Key);

        #endregion

        #region Public fields

        public const string ActiveAccessibility = "aa";
        public const string Html = "html";
        public const string Java = "java";
        public const string UIA = "uia";
        public const string Sap = "sap";
        public const string Silverlight = "silverlight";
        public const string Web = "webctrl";
        public const string Win32 = "win32";
        public const string Rdp = "rdp";

        #endregion

        #region Public methods

        /// <summary>
        /// The lookup is case-sensitive: 'win32' gives '&lt;wnd /&gt;', but 'Win32' throws
        /// NotImplementedException, as does any unknown name.
        /// </summary>
        public static string GetCorrespondingTag(string subsystem)
        {
            if (s_subsystemToTagMapping.TryGetValue(subsystem, out string tagName))
            {
                return $"<{tagName} />";
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Whether the subsystem name is that of a browser page.
        /// </summary>
        public static bool IsWeb(string subsystem)
        {
            return string.Equals(subsystem, Web, StringComparison.OrdinalIgnoreCase)
                || string.Equals(subsystem, Html, StringComparison.OrdinalIgnoreCase);
        }

        public static string GetSubsystemByTag(string tag)
        {
            // The tag is lowercased first, so 'WND' gives 'win32'; a null tag throws from
            // ToLowerInvariant.
            if (s_tagToSubsystemMapping.TryGetValue(tag.ToLowerInvariant(), out string subsystem))
            {
                return subsystem;
            }

            throw new NotImplementedException();
        }

        #endregion
    }
}
