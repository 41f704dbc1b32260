/*
 * Finds the default browser from the system's .html file association and caches the result lazily.
 * It keeps only the executable name, and maps it to a browser type. An empty association or an
 * unrecognized executable falls back to chrome.exe as Chrome. Setting GetSystemFileAssociationFunc
 * swaps the lookup and discards the cache.
 */
using System.Diagnostics;
using System.IO;
using UiPath.Core;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Models;
using UiPath.UIAutomationNext.Activities.TelemetryActivities;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities;

public static class DefaultSystemBrowser
{
    private static System.Func<string, string>? s_getSystemFileAssociationFunc;
    
    /// <summary>
    /// Computed on the first read of Name, BrowserType or ClassicBrowserType, then reused.
    /// </summary>
    private static Lazy<BrowserInfo> s_info = new Lazy<BrowserInfo>(GetDefaultBrowserInfo);

    public static string Name
    {
        get => s_info.Value.Name;
    }

    public static NBrowserType BrowserType
    {
        get => s_info.Value.BrowserType;
    }

    /// <summary>
    /// Returns the constant text naming the BrowserType property, not its value.
    /// </summary>
    internal static string GetExpressionText() => DefaultBrowserExtension;

    public static BrowserType ClassicBrowserType
    {
        get => s_info.Value.ClassicBrowserType;
    }

    const string DefaultBrowserExtension = "DefaultSystemBrowser.BrowserType";

    static BrowserInfo GetDefaultBrowserInfo()
    {
        // An injected function takes precedence over the Win32 lookup.
        var getSystemFileAssociationFunc = GetSystemFileAssociationFunc ?? UiPath.UIAutomationNext.Services.Win32Service.GetSystemFileAssociation;

        string name = getSystemFileAssociationFunc(".html");

        Trace.TraceInformation("GetSystemFileAssociation -> " + name);

        if (!string.IsNullOrWhiteSpace(name))
        {
            // Strips the directory, so "dir\app.exe" becomes "app.exe". A name ending in a
            // separator is left as is.
            int lastSlash = name.LastIndexOf(Path.DirectorySeparatorChar);
            if (lastSlash != -1 && lastSlash + 1 < name.Length)
            {
                name = name.Substring(lastSlash + 1);
            }

            var browserType = SelectorService.GetBrowserTypeByExe(name);
            // An executable the selector service does not recognize leads to the Chrome fallback.
            if (browserType != NBrowserType.None)
            {
                return new BrowserInfo(name, browserType);
            }
        }

        return new BrowserInfo("chrome.exe", NBrowserType.Chrome);
    }

    internal static System.Func<string, string>? GetSystemFileAssociationFunc
    {
        get => s_getSystemFileAssociationFunc;
        // Replacing the Lazy makes the next read re-run detection with the new function, even if a
        // value was already cached.
        set
        {
            s_getSystemFileAssociationFunc = value;
            s_info = new Lazy<BrowserInfo>(GetDefaultBrowserInfo);
        }
    }
}
