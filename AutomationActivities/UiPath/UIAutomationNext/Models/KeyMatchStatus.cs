namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// What a combination of search steps found: nothing, the element at the target's area, or
    /// several candidates.
    /// </summary>
    internal enum KeyMatchStatus
    {
        NoMatches,
        TargetHit,
        Duplicates
    }
}
