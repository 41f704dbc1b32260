namespace UiPath.UIAutomationNext.Models.ExtractData;

/// <summary>
/// Where an extraction stops: its kind and, for a maximum, the number of rows.
/// </summary>
internal class DataLimit
{
    public LimitType Type { get; set; }

    public int Count { get; set; }
}
