using System.Activities;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities.Extensions;

internal static class TargetBaseExtensions
{
    /// <summary>
    /// The request for the runtime context of the activity as it is: its own target, scope and
    /// options.
    /// </summary>
    public static IGetRuntimeContextRequest GetDefaultRuntimeContextRequest(this ITargetBase activity) =>
        new GetRuntimeContextRequest
        {
            Activity = activity as Activity,
            Target = activity.Target,
            InScope = activity.InScope,
            ScopeIdentifier = activity.ScopeIdentifier,
            ActivityOptions = activity.GetActivityOptions()
        };

    /// <summary>
    /// The identifier of the scope that the activity was placed in; null when it names none.
    /// </summary>
    public static string GetScopeGuid(this ITargetBase activity) =>
        string.IsNullOrEmpty(activity?.ScopeIdentifier) ? null : activity.ScopeIdentifier;

    /// <summary>
    /// The activity is bound to a scope of another package through its scope argument, so any
    /// UI automation scope around it counts.
    /// </summary>
    public static bool CanAutoAttachToExternalScopes(this ITargetBase activity) =>
        activity != null && !activity.InScope.IsEmpty();
}
