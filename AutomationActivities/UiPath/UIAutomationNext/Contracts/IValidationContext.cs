using System;
using System.Drawing;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What a target validation checks: the target, where it was indicated in the application,
    /// and the application's cache.
    /// </summary>
    internal interface IValidationContext
    {
        ITarget Target { get; }

        /// <summary>
        /// Relative to the application area.
        /// </summary>
        Rectangle TargetArea { get; }

        IApplicationCache ApplicationCache { get; }

        Func<SearchProgress, Task> ReportProgressAsync { get; }
    }
}
