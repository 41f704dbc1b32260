namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// Where Take Screenshot puts the image.
    /// </summary>
    public enum NSaveScreenshotTo
    {
        File,

        Clipboard,

        Variable,
    }
}
