/*
 * Reads the options declared on the activity's runtime type, or returns the default options for a
 * null activity or when no options are found.
 */
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Extensions;

internal static class ActivityOptionsExtensions
{
    public static IActivityOptions GetActivityOptions(this ITargetBase activity)
    {
        return activity?.GetType().GetActivityOptions() ?? ActivityOptionsAttribute.Default;
    }
}
