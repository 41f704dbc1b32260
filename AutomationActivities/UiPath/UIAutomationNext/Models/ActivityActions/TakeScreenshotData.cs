using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    /// <summary>
    /// A screenshot of the element, saved to a file or only handed back.
    /// </summary>
    internal class TakeScreenshotData : ActivityData, ITakeScreenshotData
    {
        public TakeScreenshotMode ScreenshotMode { get; set; }

        /// <summary>
        /// Says how FileName is used when the screenshot is saved.
        /// </summary>
        public NFileNameMode Mode { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// A wait before the screenshot is taken.
        /// </summary>
        public int DelayBefore { get; set; }

        /// <summary>
        /// Scrolling and bringing the app forward happen before the capture.
        /// </summary>
        public bool ScrollElementInView { get; set; }

        public bool BringAppIntoView { get; set; }
    }
}
