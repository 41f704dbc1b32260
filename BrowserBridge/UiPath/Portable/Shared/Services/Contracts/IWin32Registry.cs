using System.Diagnostics;
using System.Security;
using System.Security.AccessControl;
using UiPath.Portable.Shared.Native.Windows;

namespace UiPath.Portable.Shared.Services.Contracts;

/// <summary>
/// Returning Break stops visiting further processes; Continue moves on to the next.
/// </summary>
delegate LoopAction HandleProcessCb(Process process);

delegate LoopAction HandleProcessNameCb(string name);

/// <summary>
/// Access to the Windows registry; Windows only.
/// </summary>
interface IWin32Registry : IService
{
}
