using UiPath.Portable.Shared.Services.Contracts;
using UiPath.Portable.Shared.Services.Impl;

namespace UiPath.Portable.Shared.Services;

/// <summary>
/// Base of a program's service registry: holds the services that every program shares.
/// </summary>
abstract class ServiceRegistryBase
{
    public IPlatformInformation PlatformInfo { get; } = new PlatformInformation();
}
