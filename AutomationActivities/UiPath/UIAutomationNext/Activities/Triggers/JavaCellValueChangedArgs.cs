/*
 * Holds the row, column and new value of a changed Java table cell, filled by Json.NET from the
 * event's JSON payload.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class JavaCellValueChangedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("row")]
    public int Row { get; set; }

    [JsonProperty("column")]
    public int Column { get; set; }

    [JsonProperty("value")]
    public string Value { get; set; }

    public override string ToString() => $"Row: {Row}, Column: {Column}, Value: {Value}";
}
