// Stand-in for the Google Sheets API's ErrorValue message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class ErrorValue
    {
        public string Type { get; set; }

        public string Message { get; set; }
    }
}
