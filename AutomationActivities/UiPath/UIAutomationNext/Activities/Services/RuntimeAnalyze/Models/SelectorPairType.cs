using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

/// <summary>
/// The selector of a recovered target next to the one that failed, for one search step; the
/// enhancement strategies change the matched one.
/// </summary>
internal class SelectorPairType
{
    public SelectorPairType(TargetSearchSteps searchStep, SelectorModel matched, SelectorModel failed)
    {
        SearchStep = searchStep;
        Matched = matched;
        Failed = failed;
    }

    public TargetSearchSteps SearchStep { get; }

    public SelectorModel Matched { get; set; }

    public SelectorModel Failed { get; }
}
