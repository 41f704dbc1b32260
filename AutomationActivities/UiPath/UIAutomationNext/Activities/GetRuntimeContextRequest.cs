/*
 * Carries the inputs for building a runtime context: the activity, its target, the scope argument
 * or identifier, and options; default-settings loading and scope awareness start enabled.
 */
using System.Activities;
using UiPath.UIAutomationNext.Contracts;

#nullable enable
namespace UiPath.UIAutomationNext.Activities;

internal class GetRuntimeContextRequest : IGetRuntimeContextRequest
{
    public Activity? Activity { get; set; }
    public TargetAnchorable? Target { get; set; }
    public InArgument<object>? InScope { get; set; }
    public string? ScopeIdentifier { get; set; }
    public bool LoadActivityDefaultSettings { get; set; } = true;
    public bool IsScopeAware { get; set; } = true;
    
    public IActivityOptions? ActivityOptions { get; set; }
}
