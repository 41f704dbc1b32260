// Stand-in for the Google Sheets API's RowData message (the Sheets client library is not served here).
using System.Collections.Generic;

namespace Google.Apis.Sheets.v4.Data
{
    public class RowData
    {
        public IList<CellData> Values { get; set; }
    }
}
