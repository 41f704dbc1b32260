using UiPath.Studio.Activities.Api.Analyzer.Rules;

namespace UiPath.UIAutomationNext.Activities.Rules;

internal static class InspectionResultExtensions
{
    /// <summary>
    /// A result that found nothing.
    /// </summary>
    public static InspectionResult Empty => InspectionResult.Empty;
}
