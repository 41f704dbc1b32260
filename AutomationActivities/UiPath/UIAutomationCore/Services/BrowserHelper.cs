using System;
using System.IO;

namespace UiPath.UIAutomationCore.Services
{
    internal static class BrowserHelper
    {
        private static readonly Lazy<bool> s_isEdgeChromiumInstalled = new Lazy<bool>(() =>
            new[] { Environment.SpecialFolder.ProgramFilesX86, Environment.SpecialFolder.ProgramFiles }
                .Select(f => Path.Combine(Environment.GetFolderPath(f), "Microsoft", "Edge", "Application", "msedge.exe"))
                .Any(File.Exists));

        /// <summary>
        /// The Chromium based Edge is installed in one of the program folders.
        /// </summary>
        public static bool IsEdgeChromiumInstalled => s_isEdgeChromiumInstalled.Value;
    }
}
