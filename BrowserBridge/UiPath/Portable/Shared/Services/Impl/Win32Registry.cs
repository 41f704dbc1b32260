using UiPath.Portable.Shared.Services.Contracts;

namespace UiPath.Portable.Shared.Services.Impl;

/// <summary>
/// The Windows registry service; created on Windows only.
/// </summary>
class Win32Registry : IWin32Registry
{
}
