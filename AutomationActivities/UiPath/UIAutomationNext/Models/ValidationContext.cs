using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    internal class ValidationContext : IValidationContext
    {
        public ITarget Target { get; set; }

        public Rectangle TargetArea { get; set; }

        public IApplicationCache ApplicationCache { get; set; }

        /// <summary>
        /// The nodes that the targets and anchors were indicated on.
        /// </summary>
        public IReadOnlyDictionary<ITarget, IUiNodeX> LiveTargetNodes { get; set; }

        /// <summary>
        /// Defaults to a no-op, so callers can report progress without a null check.
        /// </summary>
        public Func<SearchProgress, Task> ReportProgressAsync { get; set; } = _ => Task.CompletedTask;
    }
}
