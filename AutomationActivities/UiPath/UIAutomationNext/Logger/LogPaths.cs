using System;
using System.IO;

namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// The folders that the logs are written to.
    /// </summary>
    internal static class LogPaths
    {
        /// <summary>
        /// %LocalAppData%\UiPath\Logs, where the driver's log files go too.
        /// </summary>
        public static string WindowsLogPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UiPath", "Logs");
    }
}
