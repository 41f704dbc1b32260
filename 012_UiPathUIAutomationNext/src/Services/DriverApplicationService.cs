using System;
using System.IO;
using System.Linq;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Tells the applications that the activities treat apart by the program name of their process
    /// (with or without its folder and its ".exe").
    /// </summary>
    internal partial class DriverApplicationService
    {
        public static bool IsAdobeExe(string processName) => IsExe(processName, "acrord32.exe", "acrobat.exe");

        public static bool IsExcelExe(string processName) => IsExe(processName, "excel.exe");

        public static bool IsWordExe(string processName) => IsExe(processName, "winword.exe");

        public static bool IsPowerPointExe(string processName) => IsExe(processName, "powerpnt.exe");

        public static bool IsWindowsExplorerExe(string processName) => IsExe(processName, "explorer.exe");

        internal static string GetExeName(string processName)
        {
            if (string.IsNullOrWhiteSpace(processName))
            {
                return null;
            }

            var name = Path.GetFileName(processName.Trim());
            return name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? name : name + ".exe";
        }

        private static bool IsExe(string processName, params string[] exeNames) =>
            exeNames.Contains(GetExeName(processName), StringComparer.OrdinalIgnoreCase);
    }
}
