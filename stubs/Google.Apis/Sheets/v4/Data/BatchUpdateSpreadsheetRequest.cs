// Stand-in for the Google Sheets API's BatchUpdateSpreadsheetRequest message (the Sheets client library is not served here).
using System.Collections.Generic;

namespace Google.Apis.Sheets.v4.Data
{
    public class BatchUpdateSpreadsheetRequest
    {
        public IList<Request> Requests { get; set; }
    }
}
