using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    /// <summary>
    /// The processes of the design host, whose windows the designers leave out of a selection.
    /// </summary>
    internal interface IApplicationProcessService
    {
        IApplicationProcessInfo GetProcessInfo(bool includeChildProcesses = false);
    }
}
