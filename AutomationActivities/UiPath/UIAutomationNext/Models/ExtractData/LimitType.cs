namespace UiPath.UIAutomationNext.Models.ExtractData;

/// <summary>
/// Whether an extraction stops after a number of rows.
/// </summary>
public enum LimitType
{
    None,
    Max,
    MaximumRowsOrHtmlElements,
}
