/*
 * Read-only request carrying the activity, its target, the scope argument and identifier, two
 * flags and the activity options.
 */
using System.Activities;

using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities;

internal interface IGetRuntimeContextRequest
{
    Activity Activity { get; }

    TargetAnchorable Target { get; }

    InArgument<object> InScope { get; }

    string ScopeIdentifier { get; }

    bool LoadActivityDefaultSettings { get; }

    bool IsScopeAware { get; }

    IActivityOptions ActivityOptions { get; }
}
