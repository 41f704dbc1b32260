/*
 * Combinable bit flags for refreshing session data; None is 0, and NoScreenshot | Clear gives 5.
 */
using System;

namespace UiPath.UIAutomationNext.Activities.Design.Enums
{
    [Flags]
    internal enum RefreshSessionDataOptions
    {
        None = 0, 
        NoScreenshot = 0x1, 
        Default = 0x2, 
        Clear = 0x4,
    }
}
