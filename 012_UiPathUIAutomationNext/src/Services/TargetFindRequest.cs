using System;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Parameters for finding a target at runtime.
    /// </summary>
    internal class TargetFindRequest : ITargetFindRequest
    {
        public ITarget Target { get; set; }

        public int Timeout { get; set; }

        /// <summary>
        /// Defaults to a no-op callback so progress can be reported without a null check.
        /// </summary>
        public Func<SearchProgress, Task> ReportProgressAsync { get; set; } = _ => Task.CompletedTask;

        public bool IsAnchorSearchRequired { get; set; }

        public bool IsApplicationInForeground { get; set; }

        public bool EnableMinimizedWindows { get; set; }

        public IApplicationCardRuntimeData ApplicationRuntimeData { get; set; }

        public UiPath.UIAutomationNext.Logger.ILogger Logger { get; set; }
    }
}
