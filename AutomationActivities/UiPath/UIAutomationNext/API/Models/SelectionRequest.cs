using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// A request to indicate a target: the target and application to start from, the variables a
/// selector may use and what the activity needs of the pick.
/// </summary>
public class SelectionRequest
{
    public TargetAnchorableDto Target { get; set; }
    public TargetAppDto TargetApp { get; set; }
    public bool IsPointOffsetSupported { get; set; }
    public VariableDto[] Variables { get; set; }
    public SelectionActivityType ActivityType { get; set; }
    public bool HasUnifiedSelector { get; set; }
}
