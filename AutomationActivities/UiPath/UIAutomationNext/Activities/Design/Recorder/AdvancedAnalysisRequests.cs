/*
 * Two immutable request records, built only through static factories because their constructors
 * are private. The refresh request pairs a search cache with the reference element to refresh
 * against. The analysis request carries the same four values that
 * IAdvancedAnalysisProvider.GetAdvancedAnalysisAsync takes: application cache, target, search step
 * and default text method. Its factories fix the search step, so callers cannot choose an
 * arbitrary step.
 */
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder;

internal record RefreshAdvancedAnalysisRequest
{
    private RefreshAdvancedAnalysisRequest(IUiNodeElementMatch referenceElement,
        IAdvancedAnalysisSearchCache searchCache)
    {
        ReferenceElement = referenceElement;
        SearchCache = searchCache;
    }

    public IUiNodeElementMatch ReferenceElement { get; }

    public IAdvancedAnalysisSearchCache SearchCache { get; }

    /// <summary>
    /// Takes the search cache first, the reverse of the constructor's order. Named arguments keep
    /// each value on the right property, so keep those names matched if either signature changes.
    /// </summary>
    public static RefreshAdvancedAnalysisRequest Create(IAdvancedAnalysisSearchCache searchCache,
        IUiNodeElementMatch referenceElement) =>
        new(referenceElement: referenceElement, searchCache: searchCache);
}

internal record AdvancedAnalysisRequest
{
    private AdvancedAnalysisRequest(IApplicationCache applicationCache, ITarget target,
        UiPath.UIAutomationNext.Enums.TargetSearchSteps targetSearchStep,
        GetTextMethod defaultTextMethod)
    {
        ApplicationCache = applicationCache;
        Target = target;
        TargetSearchStep = targetSearchStep;
        DefaultTextMethod = defaultTextMethod;
    }

    public IApplicationCache ApplicationCache { get; }

    public ITarget Target { get; }

    public UiPath.UIAutomationNext.Enums.TargetSearchSteps TargetSearchStep { get; }

    public GetTextMethod DefaultTextMethod { get; }

    /// <summary>
    /// A strict request always gets TargetSearchSteps.Selector and GetTextMethod.Default. Any
    /// caller preference for text method is not carried into the plain selector step.
    /// </summary>
    public static AdvancedAnalysisRequest CreateStrictSelectorRequest(IApplicationCache applicationCache, ITarget target)
        => new(applicationCache: applicationCache, target: target,
            targetSearchStep: UiPath.UIAutomationNext.Enums.TargetSearchSteps.Selector, defaultTextMethod: GetTextMethod.Default);

    /// <summary>
    /// A fuzzy request gets TargetSearchSteps.FuzzySelector and keeps the caller's text method
    /// unchanged.
    /// </summary>
    public static AdvancedAnalysisRequest CreateFuzzySelectorRequest(IApplicationCache applicationCache,
        ITarget target, GetTextMethod defaultTextMethod)
        => new(applicationCache: applicationCache, target: target,
            targetSearchStep: UiPath.UIAutomationNext.Enums.TargetSearchSteps.FuzzySelector, defaultTextMethod: defaultTextMethod);
}
