/*
 * Duration helper that tolerates null: a null event yields 0 instead of throwing, and any other
 * event yields its analysis time.
 */
namespace UiPath.Semantic.Activities.Models
{
    internal static class ApplicationEventExtensions
    {
        public static double GetEventDuration(this IApplicationEvent applicationEvent)
        {
            return applicationEvent?.GetAnalysisTime() ?? 0;
        }
    }
}
