using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The windows of an application, with the top-most one.
    /// </summary>
    internal class ApplicationWindows : IApplicationWindows
    {
        public IEnumerable<IApplicationWindow> Windows { get; set; }

        public IApplicationWindow TopMost { get; set; }
    }
}
