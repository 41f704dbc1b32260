namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Info is 0, so a level left at its default reads as Info.
    /// </summary>
    public enum SearchMessageLevel
    {
        Info,
        Warning,
        Error,
    }
}
