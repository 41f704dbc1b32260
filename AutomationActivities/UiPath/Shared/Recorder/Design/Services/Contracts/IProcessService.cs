namespace UiPath.Shared.Recorder.Design.Services.Contracts;

internal interface IProcessService
{
    /// <summary>
    /// Reports success as a bool. Omitted arguments default to null.
    /// </summary>
    bool LaunchProcess(string filePath, string arguments = null);

    /// <summary>The name of the current process's program.</summary>
    string GetCurrentProcess();

    /// <summary>The product version of the program a process runs; false when the process is gone.</summary>
    bool TryGetProcessVersion(int processId, out string productVersion);
}
