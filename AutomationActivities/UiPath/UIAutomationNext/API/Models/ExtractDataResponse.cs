using UiPath.UIAutomationNext.Activities.Design.Client.Models;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// What the table extraction wizard returns, with its targets also as live targets once the
/// caller has read them back from their descriptions.
/// </summary>
public class ExtractDataResponse : Activities.Design.Client.Models.ExtractDataResponse
{
    public Activities.TargetAnchorable Target { get; set; }
    public Activities.TargetAnchorable NextLink { get; set; }
}
