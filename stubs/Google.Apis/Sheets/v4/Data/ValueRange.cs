// Stand-in for the Google Sheets API's ValueRange message (the Sheets client library is not served here).
using System.Collections.Generic;

namespace Google.Apis.Sheets.v4.Data
{
    public class ValueRange
    {
        public string Range { get; set; }

        public string MajorDimension { get; set; }

        public IList<IList<object>> Values { get; set; }
    }
}
