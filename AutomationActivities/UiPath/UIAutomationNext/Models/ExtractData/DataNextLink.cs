using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext.Models.ExtractData;

/// <summary>
/// The element clicked to reach the next page of the extracted table.
/// </summary>
internal class DataNextLink : DataEntry
{
    public ITargetAnchorable Target { get; set; }
}
