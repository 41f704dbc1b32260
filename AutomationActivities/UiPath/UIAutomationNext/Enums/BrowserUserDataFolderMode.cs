namespace UiPath.UIAutomationNext.Enums
{
    public enum BrowserUserDataFolderMode
    {
        Default,
        DefaultFolder,
        CustomFolder,
        /// <summary>
        /// Custom is an alias of CustomFolder (2), so SpecificPath continues at 3.
        /// </summary>
        Custom = CustomFolder,
        SpecificPath,
        Temporary,
        RegisterUserDataFolder,
        None,
    }
}
