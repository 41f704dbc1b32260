using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services;

/// <summary>
/// The platform of this process; the designers run in Studio unless the host says otherwise.
/// </summary>
internal class PlatformInfo : IPlatformInfo
{
    public static PlatformInfo Instance { get; } = new();

    public DesignEnvironment DesignEnvironment { get; set; } = DesignEnvironment.Studio;

    public bool IsBrowser { get; } = RuntimeInformation.IsOSPlatform(OSPlatform.Create("BROWSER"));
}
