// Stand-in for the Google Sheets API's CellFormat message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class CellFormat
    {
        public Color BackgroundColor { get; set; }

        public NumberFormat NumberFormat { get; set; }
    }
}
