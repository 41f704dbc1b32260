/*
 * Holds the row and column of a selected Java table cell, read from the event's JSON payload.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class JavaCellSelectedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("row")]
    public int Row { get; set; }

    [JsonProperty("column")]
    public int Column { get; set; }

    public override string ToString() => $"Row: {Row}, Column: {Column}";
}
