/*
 * Gives activity validators a portable-project check, which returns false for every validator.
 */
using UiPath.UIAutomationNext.Activities.ActivityValidation;

namespace UiPath.UIAutomationNext.Activities.Extensions;

internal static class IActivityValidatorExtensions
{
    public static bool IsPortableProject(this IActivityValidator validator)
    {
        return false;
    }
}
