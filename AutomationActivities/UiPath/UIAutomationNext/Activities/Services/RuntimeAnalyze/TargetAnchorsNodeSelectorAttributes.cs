namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// The saved ancestries of a target and of its anchors, in the anchors' order.
/// </summary>
internal class TargetAnchorsNodeSelectorAttributes
{
    public TargetNodeSelectorAttributes Target { get; set; }

    public TargetNodeSelectorAttributes[] Anchors { get; set; }
}
