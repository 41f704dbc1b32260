using System;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What a runtime target search is asked for: the target, the time it may take, in
    /// milliseconds, and how the search reports its progress.
    /// </summary>
    internal interface ITargetFindRequest
    {
        ITarget Target { get; set; }

        int Timeout { get; set; }

        Func<SearchProgress, Task> ReportProgressAsync { get; set; }

        bool IsAnchorSearchRequired { get; set; }

        bool IsApplicationInForeground { get; set; }

        bool EnableMinimizedWindows { get; set; }

        IApplicationCardRuntimeData ApplicationRuntimeData { get; set; }

        ILogger Logger { get; set; }
    }
}
