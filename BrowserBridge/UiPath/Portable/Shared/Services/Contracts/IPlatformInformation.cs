/*
 * Service that reports the operating system or host the code runs on and whether native support is
 * available.
 */
namespace UiPath.Portable.Shared.Services.Contracts;

interface IPlatformInformation : IService
{
    bool IsWindows { get; }
    bool IsLinux { get; }
    bool IsOSX { get; }
    bool IsDocker { get; }
    bool IsBrowser { get; }

    bool HasNativeSupport { get; }
}
