namespace UiPath.UIAutomationNext.Models.ExtractData;

/// <summary>
/// An entry of the extraction wizard's list: a column of the extracted table or the link to its
/// next page.
/// </summary>
internal abstract class DataEntry
{
}
