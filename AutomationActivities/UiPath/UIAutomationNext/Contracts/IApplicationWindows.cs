/*
 * Exposes a group of application windows and the one that is top-most.
 */
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Contracts
{
    internal interface IApplicationWindows
    {
        IEnumerable<IApplicationWindow> Windows { get; }
        IApplicationWindow TopMost { get; }
    }
}
