namespace UiPath.Core
{
    /// <summary>
    /// The browsers the classic browser activities open and attach to.
    /// </summary>
    public enum BrowserType
    {
        IE,
        Firefox,
        Chrome,
        Edge,
    }
}
