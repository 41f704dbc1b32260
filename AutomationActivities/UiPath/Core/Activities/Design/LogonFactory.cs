/*
 * Creates a Logon activity whose SAPLogonPath is prefilled with an escaped saplogon.exe path. That
 * path is read once from the App Paths registry key's default value, checking the current user
 * hive before the local machine hive. It falls back to a fixed Program Files (x86) path. This
 * class implements IActivityTemplateFactory directly, so no Target defaults apply.
 */
using System;
using System.Activities.Presentation;
using System.Security;
using System.Windows;
using UiPath.Core.Activities.SAP;
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using System.Diagnostics;
using System.IO;

namespace UiPath.Core.Activities.Design
{
    [ActivityFiltering(ActivityFilterType.Win32)]
    public sealed class LogonFactory : IActivityTemplateFactory<Logon>
    {
        private const string DefaultPath = @"C:\Program Files (x86)\SAP\FrontEnd\SAPgui\saplogon.exe";
        private const string PathRegistryKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\saplogon.exe";
        /// <summary>
        /// Evaluated once when the type initializes, so registry changes made afterwards are not
        /// picked up.
        /// </summary>
        private static readonly string s_defaultSapPath = GetSapLogonPath();

        public Logon Create(DependencyObject target, IDataObject dataObject)
        {
            return new Logon
            {
                SAPLogonPath = s_defaultSapPath.EscapeFilePath(),
            };
        }

        private static string GetSapLogonPath()
        {
            try
            {
                using var localKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(PathRegistryKey) ??
                    Microsoft.Win32.Registry.LocalMachine.OpenSubKey(PathRegistryKey);

                // Only a non-empty string default value is used; a missing key, a non-string value
                // or an empty string falls through to DefaultPath.
                if (localKey is not null && localKey.GetValue(string.Empty) is string path)
                {
                    if (string.IsNullOrEmpty(path) == false)
                    {
                        return path;
                    }
                }
            }
            catch (Exception ex) when (ex is SecurityException or IOException or UnauthorizedAccessException)
            {
                Trace.TraceWarning(ex.Message);
            }

            return DefaultPath;
        }
    }
}
