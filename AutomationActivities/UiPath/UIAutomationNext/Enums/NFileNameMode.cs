namespace UiPath.UIAutomationNext.Enums
{
    public enum NFileNameMode
    {
        /// <summary>
        /// NoMode is 0, the value an unset file name mode holds.
        /// </summary>
        NoMode,
        File,
        NoFile,
        AddNewFileNameIfFileExists,
    }
}
