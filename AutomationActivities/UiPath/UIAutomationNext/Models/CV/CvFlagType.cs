using System;

namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// The states computer vision reads from a detected element.
    /// </summary>
    [Flags]
    internal enum CvFlagType
    {
        None = 0,
        Checked = 1,
        IsSelected = 2,
    }
}
