using System;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// What the window finder reads of each window beyond its handle, owner, process and Z order.
    /// </summary>
    [Flags]
    internal enum WindowProperties
    {
        Basic = 0,
        Style = 1,
        ExtendedStyle = 2,
        All = Style | ExtendedStyle
    }
}
