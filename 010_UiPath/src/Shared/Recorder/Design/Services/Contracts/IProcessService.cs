namespace UiPath.Shared.Recorder.Design.Services.Contracts;

internal interface IProcessService
{
    /// <summary>
    /// Reports success as a bool. Omitted arguments default to null.
    /// </summary>
    bool LaunchProcess(string filePath, string arguments = null);
}
