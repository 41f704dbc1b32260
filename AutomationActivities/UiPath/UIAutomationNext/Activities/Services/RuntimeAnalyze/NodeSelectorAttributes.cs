using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// One element of a target's ancestry as it was saved when the target was last found: its
/// selector tag, the attributes that held a value, and whether it was part of the selector.
/// </summary>
internal class NodeSelectorAttributes
{
    public string Selector { get; set; }

    public Dictionary<string, string> ValidAttributes { get; set; } = new();

    public bool IsSelected { get; set; }
}
