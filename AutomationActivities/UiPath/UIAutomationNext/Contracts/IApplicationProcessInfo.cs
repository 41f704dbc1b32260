namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// The processes of one application, whose windows the window finder lists; child processes of
/// them count too when asked.
/// </summary>
internal interface IApplicationProcessInfo
{
    IReadOnlyCollection<int> ProcessIds { get; }

    bool IncludeChildProcesses { get; }

    void AddProcessId(int processId);
}
