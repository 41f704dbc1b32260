namespace UiPath.Portable.Shared.Services.Contracts;

/// <summary>
/// The parent PID is nullable because a parent may not be found; callers must handle null.
/// </summary>
interface INativeService : IService
{
    /// <summary>
    /// Check out https://learn.microsoft.com/en-us/windows/win32/toolhelp/taking-a-snapshot-and-viewing-processes and
    /// https://stackoverflow.com/a/3346055
    /// </summary>
    int? GetParentProcessPid(int startProcessPid);

    /// <summary>
    /// Returns session id corresponding to the current running process.
    /// </summary>
    /// <returns>Session id of all platforms.</returns>
    int GetCurrentSessionId();
}
