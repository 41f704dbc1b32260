namespace UiPath.UIAutomationNext.Activities.Design.Recorder;

/// <summary>
/// Name and Value identify the attribute; LiveValue, selection state, match type and fuzzy level
/// are set separately through init properties.
/// </summary>
internal record AdvancedAnalysisNodeAttribute(string Name, string Value)
{
    /// <summary>
    ///     Live value of the property provided by UNS
    /// </summary>
    public string LiveValue { get; init; }

    /// <summary>
    ///     Whether the attribute was selected in the advanced selector designer manually or because the Fuzzy priority tag
    ///     is set, or whether it was selected automatically.
    /// </summary>
    public bool IsUserDefined { get; set; }

    public bool IsSelected { get; init; }

    public AdvancedAnalysisMatchingType MatchType { get; init; }

    public double? FuzzyLevel { get; init; }
}
