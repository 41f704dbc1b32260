/*
 * Models selector-and-text candidates grouped per target or anchor. The detection that holds them
 * stores the given list as passed, without copying it.
 */
using System.Collections.Generic;

using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal record ProposedTextMatchData
{
    public string Selector { get; init; }
    public string Text { get; init; }
    public double Score { get; init; }
}

internal record ProposedTextMatchesForTargetOrAnchor
{
    [Newtonsoft.Json.JsonIgnore]
    public ITarget TargetOrAnchor { get; init; }

    /// <summary>
    /// Record equality compares this list by reference, so two records with equal contents but
    /// different lists are not equal.
    /// </summary>
    public List<ProposedTextMatchData> ProposedSelectorAndText { get; set; } = new();
}

internal class ProposedSelectorsDetection : DetectionBase
{
    public IList<ProposedTextMatchesForTargetOrAnchor> ProposedSelectors;

    public ProposedSelectorsDetection(IList<ProposedTextMatchesForTargetOrAnchor> proposedSelectors)
    {
        ProposedSelectors = proposedSelectors;
    }
}
