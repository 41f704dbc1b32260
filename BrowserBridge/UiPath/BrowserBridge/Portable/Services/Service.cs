/*
 * Process-wide singleton service registry. On Windows it also builds a registry accessor;
 * elsewhere Win32Registry stays null.
 */
using UiPath.Portable.Shared.Services;
using UiPath.Portable.Shared.Services.Contracts;
using UiPath.Portable.Shared.Services.Impl;

namespace UiPath.BrowserBridge.Portable.Services;

internal class Service : ServiceRegistryBase
{
    public static readonly Service Instance = new();
    public IWin32Registry Win32Registry { get; private set; }

    private Service()
    {
        var platformInfo = PlatformInfo;
        if (platformInfo.IsWindows)
        {
            Win32Registry = new Win32Registry();
        }
    }
}
