// Stand-in for the Google Sheets API's GridData message (the Sheets client library is not served here).
using System.Collections.Generic;

namespace Google.Apis.Sheets.v4.Data
{
    public class GridData
    {
        public int? StartRow { get; set; }

        public int? StartColumn { get; set; }

        public IList<RowData> RowData { get; set; }
    }
}
