// Stand-in for the Google Sheets API's Sheet message (the Sheets client library is not served here).
using System.Collections.Generic;

namespace Google.Apis.Sheets.v4.Data
{
    public class Sheet
    {
        public SheetProperties Properties { get; set; }

        public IList<GridData> Data { get; set; }

        public IList<GridRange> Merges { get; set; }

        public IList<BandedRange> BandedRanges { get; set; }
    }
}
