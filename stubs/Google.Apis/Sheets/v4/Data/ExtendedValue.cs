// Stand-in for the Google Sheets API's ExtendedValue message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class ExtendedValue
    {
        public string StringValue { get; set; }

        public double? NumberValue { get; set; }

        public bool? BoolValue { get; set; }

        public string FormulaValue { get; set; }

        public ErrorValue ErrorValue { get; set; }
    }
}
