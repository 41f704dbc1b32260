namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// Where Navigate Browser goes.
    /// </summary>
    public enum NNavigateBrowserAction
    {
        Back,

        Forward,

        Refresh,

        Home,

        CloseTab,
    }
}
