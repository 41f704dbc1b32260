/*
 * Returns a copy of the context whose target is deep-copied, so that changes to the copy's target
 * leave the original untouched. Other members are shared through the record's shallow `with` copy.
 * A context with no target, or a null context, is returned as is.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class ActivityRuntimeTargetContextExtensions
{
    public static ActivityRuntimeTargetContext WithCopiedTarget(this ActivityRuntimeTargetContext context)
    {
        if (context?.TargetInfo?.Target is null)
        {
            return context;
        }

        return context with
        {
            TargetInfo = context.TargetInfo with
                { Target = context.TargetInfo.Target.DeepCopy() }
        };
    }
}
