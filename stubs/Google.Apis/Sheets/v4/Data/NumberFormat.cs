// Stand-in for the Google Sheets API's NumberFormat message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class NumberFormat
    {
        public string Type { get; set; }

        public string Pattern { get; set; }
    }
}
