namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// None (0) marks a target that is not a browser. Default is the runtime browser setting
    /// that keeps the browser of the application card.
    /// </summary>
    public enum NBrowserType
    {
        None,
        IE,
        Firefox,
        Chrome,
        Edge,
        Safari,
        ChromeForTesting,
        Default,
    }
}
