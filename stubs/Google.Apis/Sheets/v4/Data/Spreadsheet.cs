// Stand-in for the Google Sheets API's Spreadsheet message (the Sheets client library is not served here).
using System.Collections.Generic;

namespace Google.Apis.Sheets.v4.Data
{
    public class Spreadsheet
    {
        public IList<Sheet> Sheets { get; set; }

        public IList<NamedRange> NamedRanges { get; set; }
    }
}
