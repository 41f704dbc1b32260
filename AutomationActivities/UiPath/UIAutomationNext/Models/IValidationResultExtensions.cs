/*
 * Finds the strongest validation status recorded for one target and any of the given search-step
 * flags.
 */
using System.Linq;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    internal static class IValidationResultExtensions
    {
        public static ValidationStatus GetValidationStatus(this IValidationResult validationResult, string targetId, TargetSearchSteps step)
        {
            // Statuses are ranked by enum order and the highest wins; a null result or no matching
            // entry gives the default status.
            return validationResult?.Validations
                .Where(v => v.Target.Id == targetId
                    && (v.SearchStep & step) != 0)
                .OrderByDescending(v => v.Status)
                .FirstOrDefault()
                ?.Status ?? default;
        }
    }
}
