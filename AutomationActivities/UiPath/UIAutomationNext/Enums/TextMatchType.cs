namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// How a text matched: not at all, exactly, by spelling, or by meaning.
    /// </summary>
    public enum TextMatchType
    {
        None,
        PerfectMatch,
        Fuzzy,
        Semantic,
    }
}
