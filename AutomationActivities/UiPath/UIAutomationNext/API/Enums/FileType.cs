namespace UiPath.UIAutomationNext.API.Enums
{
    /// <summary>
    /// The kind of file that a copy reads from.
    /// </summary>
    public enum FileType
    {
        File,
        Csv,
        Excel,
        Word,
        PowerPoint,
        Pdf,
        Image,
        PlainText,
        Html
    }
}
