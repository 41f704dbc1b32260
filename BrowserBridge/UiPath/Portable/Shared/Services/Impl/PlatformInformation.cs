using UiPath.Portable.Shared.Services.Contracts;

namespace UiPath.Portable.Shared.Services.Impl;

class PlatformInformation : IPlatformInformation
{
    public bool IsWindows => OperatingSystem.IsWindows();
    public bool IsLinux => OperatingSystem.IsLinux();
    public bool IsOSX => OperatingSystem.IsMacOS();
    public bool IsDocker => !string.IsNullOrEmpty(Environment.GetEnvironmentVariable(EnvironmentVariables.DOCKER_ENVIRONMENT_VARIABLE));

    /// <summary>
    /// True under WebAssembly, where the logger registers no writer either.
    /// </summary>
    public bool IsBrowser => OperatingSystem.IsBrowser();

    public bool HasNativeSupport => !IsBrowser;
}
