using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Extensions;

internal static class IPlatformInfoExtensions
{
    /// <summary>
    /// The web edition of Studio is the one that runs in a browser.
    /// </summary>
    public static bool IsStudioWeb(this IPlatformInfo platformInfo) => platformInfo?.IsBrowser == true;
}
