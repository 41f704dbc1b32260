/*
 * Converts an advanced-analysis matching type to its lowercase text form and back, so the two
 * methods round-trip for Fuzzy and Regex.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions
{
    internal static class AdvancedAnalysisMatchingTypeExtensions
    {
        public static string ToStringRepresentation(this AdvancedAnalysisMatchingType type)
        {
            return type switch
            {
                AdvancedAnalysisMatchingType.Fuzzy => "fuzzy",
                AdvancedAnalysisMatchingType.Regex => "regex",
                _ => string.Empty
            };
        }

        public static AdvancedAnalysisMatchingType ToMatchingType(this string matchingType)
        {
            return matchingType switch
            {
                "regex" => AdvancedAnalysisMatchingType.Regex,
                "fuzzy" => AdvancedAnalysisMatchingType.Fuzzy,
                _ => AdvancedAnalysisMatchingType.Default
            };
        }
    }
}
