// Stand-in for the Google Sheets API's ConditionalFormatRule message (the Sheets client library is not served here).
using System.Collections.Generic;

namespace Google.Apis.Sheets.v4.Data
{
    public class ConditionalFormatRule
    {
        public IList<GridRange> Ranges { get; set; }

        public BooleanRule BooleanRule { get; set; }
    }
}
