namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The indicated target, with the variables as the selection left them.
/// </summary>
public class SelectionResponse
{
    public TargetAnchorableDto TargetAnchorable { get; set; }
    public VariableDto[] Variables { get; set; }
}
