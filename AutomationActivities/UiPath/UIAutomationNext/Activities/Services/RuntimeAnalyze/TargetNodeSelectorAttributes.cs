using System;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// The saved ancestry of one target or anchor, from the top window down to the element.
/// </summary>
internal class TargetNodeSelectorAttributes
{
    public Guid Guid { get; set; }

    public NodeSelectorAttributes[] Ancestry { get; set; } = [];
}
