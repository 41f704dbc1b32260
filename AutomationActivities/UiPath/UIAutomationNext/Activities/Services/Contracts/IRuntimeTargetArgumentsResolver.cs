/*
 * Contract resolving an argument target's arguments within an activity context.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

internal interface IRuntimeTargetArgumentsResolver
{
    void ResolveArguments(IArgumentTarget target, IActivityContextWrapper context);
}
