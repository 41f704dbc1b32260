using System.Diagnostics;
using System.Reflection;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// The version of the automation package, as its assembly carries it.
    /// </summary>
    internal static class UIAutomationSettings
    {
        private static readonly Assembly s_assembly = typeof(UIAutomationSettings).Assembly;

        public static string Version { get; } = s_assembly.GetName().Version?.ToString();

        /// <summary>The build the assembly's file was made by.</summary>
        public static string BuildVersion { get; } = FileVersionInfo.GetVersionInfo(s_assembly.Location).FileVersion;
    }
}
