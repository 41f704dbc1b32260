namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// How a screenshot is taken: from the screen, through PrintWindow, through the browser or its
    /// debugger.
    /// </summary>
    internal enum TakeScreenshotMode
    {
        Default,
        ClientArea,
        PrintWindow,
        Browser,
        BrowserPrintWindow,
        Debugger,
        DebuggerFullPage
    }
}
