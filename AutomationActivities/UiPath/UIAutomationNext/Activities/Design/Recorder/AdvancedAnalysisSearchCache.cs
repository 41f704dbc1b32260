/*
 * Holds the state of one advanced analysis search. It is filled through object initializers, since
 * every property is init-only and the constructor does nothing.
 */
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder;

internal class AdvancedAnalysisSearchCache : IAdvancedAnalysisSearchCache
{
    public AdvancedAnalysisSearchCache()
    {
    }

    public IApplicationCache ApplicationCache { get; init; }

    public TargetSearchSteps TargetSearchStep { get; init; }

    public SelectorModel ScopeSelectorModel { get; init; }

    /// <summary>
    /// This and the other match arrays default to empty, so unset match lists read as length zero
    /// rather than null. The two selector models, SelectorData and ApplicationCache have no default
    /// and stay null unless set.
    /// </summary>
    public IUiNodeElementMatch[] Matches { get; init; } = Array.Empty<IUiNodeElementMatch>();

    /// <summary>
    /// A jagged array, one inner array per entry.
    /// </summary>
    public IUiNodeElementMatch[][] AncestorMatches { get; init; } = Array.Empty<IUiNodeElementMatch[]>();

    public IUiNodeElementMatch[] ClosestMatches { get; init; } = Array.Empty<IUiNodeElementMatch>();

    public IUiNodeElementMatch[][] ClosestAncestorsMatches { get; init; } =
        Array.Empty<IUiNodeElementMatch[]>();

    public SelectorModel SelectorModel { get; init; }

    public ISelectorData SelectorData { get; init; }

    public GetTextMethod DefaultTextMethod { get; init; }
}
