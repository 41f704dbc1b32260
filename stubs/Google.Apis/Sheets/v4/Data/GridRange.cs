// Stand-in for the Google Sheets API's GridRange message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class GridRange
    {
        public int? SheetId { get; set; }

        public int? StartRowIndex { get; set; }

        public int? EndRowIndex { get; set; }

        public int? StartColumnIndex { get; set; }

        public int? EndColumnIndex { get; set; }
    }
}
