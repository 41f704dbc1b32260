using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    /// <summary>
    /// A screenshot of the element, saved to a file or only handed back.
    /// </summary>
    internal interface ITakeScreenshotData : IActivityData
    {
        TakeScreenshotMode ScreenshotMode { get; set; }

        NFileNameMode Mode { get; set; }

        string FileName { get; set; }

        int DelayBefore { get; set; }

        bool ScrollElementInView { get; set; }

        bool BringAppIntoView { get; set; }
    }
}
