/*
 * Read-only snapshot of an advanced analysis search: its inputs (application cache, search step,
 * selectors, default text method) and its matches.
 * IAdvancedAnalysisProvider.RefreshAdvancedAnalysisAsync takes it as input.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;

internal interface IAdvancedAnalysisSearchCache
{
    IApplicationCache ApplicationCache { get; }
    TargetSearchSteps TargetSearchStep { get; }
    SelectorModel ScopeSelectorModel { get; }
    SelectorModel SelectorModel { get; }
    ISelectorData SelectorData { get; }
    GetTextMethod DefaultTextMethod { get; }

    IUiNodeElementMatch[] Matches { get; }
    IUiNodeElementMatch[][] AncestorMatches { get; }

    /// <summary>
    /// Closest matches are kept apart from Matches, each with its own jagged ancestor-match arrays.
    /// </summary>
    IUiNodeElementMatch[] ClosestMatches { get; }
    IUiNodeElementMatch[][] ClosestAncestorsMatches { get; }

}
