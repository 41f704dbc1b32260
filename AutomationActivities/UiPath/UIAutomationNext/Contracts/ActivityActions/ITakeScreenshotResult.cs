/*
 * Disposable result of a screenshot: file path and name, the captured Image, the screen area that
 * was captured, and the mode used.
 */
using System;
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    internal interface ITakeScreenshotResult : IDisposable
    {
        public string FilePath { get; }
        public string FileName { get; }
        public Image Image { get; }
        public Rectangle ScreenshotArea{ get; }
        public TakeScreenshotMode ScreenshotMode { get; }
    }
}
