using System;
using System.IO;
using System.Security;
using Microsoft.Win32;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Reads the machine facts that the activities take from the Windows registry; a key that
    /// cannot be read counts as absent.
    /// </summary>
    internal class WindowsRegistryService : Contracts.IWindowsRegistryService
    {
        private const string SapLogonPathKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\saplogon.exe";
        private const string ClipboardAIKey = @"SOFTWARE\ClipboardAI";

        /// <summary>
        /// The per-user App Paths entry of SAP Logon comes before the machine-wide one.
        /// </summary>
        public string GetSapLogonPath()
        {
            var path = Read(Registry.CurrentUser, SapLogonPathKey, string.Empty) ?? Read(Registry.LocalMachine, SapLogonPathKey, string.Empty);
            return string.IsNullOrEmpty(path) ? null : path;
        }

        public bool IsWindows8OrLater() =>
            Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 2);

        /// <summary>
        /// The current user's Clipboard AI key holds them; null for each that is not set.
        /// </summary>
        public (string org, string tenant) GetClipboardAIOrgTenant() =>
            (Read(Registry.CurrentUser, ClipboardAIKey, "Organization"), Read(Registry.CurrentUser, ClipboardAIKey, "Tenant"));

        private static string Read(RegistryKey root, string keyName, string valueName)
        {
            try
            {
                using var key = root.OpenSubKey(keyName);
                return key?.GetValue(valueName) as string;
            }
            catch (Exception e) when (e is SecurityException or IOException or UnauthorizedAccessException)
            {
                return null;
            }
        }
    }
}
