/*
 * Shared limits for alternative-target search: a 30-second retry timeout, 0.9 thresholds for
 * geometry-changed and fuzzy scores, and at most three alternative matches.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets.Base;

internal static class FindAlternativeTargetConstants
{
    public const int MaxRetrySearchTimeoutInSeconds = 30;

    public const double MinGeometryChangedScore = 0.9;
    public const double FuzzyScoreMatchThreshold = 0.9;

    public const int MaxNoOfAlternativeMatches = 3;
}
