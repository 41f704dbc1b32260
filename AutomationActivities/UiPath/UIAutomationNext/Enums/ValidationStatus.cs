namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// How a search step of a target fared in validation; a higher value is a better outcome.
    /// </summary>
    internal enum ValidationStatus
    {
        None,
        NoMatches,
        Duplicates,
        TargetHit
    }
}
