// Stand-in for the Google Sheets API's SheetProperties message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class SheetProperties
    {
        public int? SheetId { get; set; }

        public string Title { get; set; }
    }
}
