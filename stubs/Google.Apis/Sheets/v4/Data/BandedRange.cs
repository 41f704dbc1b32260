// Stand-in for the Google Sheets API's BandedRange message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class BandedRange
    {
        public int? BandedRangeId { get; set; }

        public GridRange Range { get; set; }

        public BandingProperties RowProperties { get; set; }

        public BandingProperties ColumnProperties { get; set; }
    }
}
