// Stand-in for the Google Sheets API's BooleanRule message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class BooleanRule
    {
        public BooleanCondition Condition { get; set; }

        public CellFormat Format { get; set; }
    }
}
