namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Tells whether an attribute value matches a selector pattern.
    /// </summary>
    internal interface IMatcher
    {
        bool Matches(string pattern, string value, bool caseSensitive = true, double fuzzyLevel = 0);
    }
}
