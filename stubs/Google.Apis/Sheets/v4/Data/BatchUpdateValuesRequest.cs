// Stand-in for the Google Sheets API's BatchUpdateValuesRequest message (the Sheets client library is not served here).
using System.Collections.Generic;

namespace Google.Apis.Sheets.v4.Data
{
    public class BatchUpdateValuesRequest
    {
        public IList<ValueRange> Data { get; set; }

        public string ValueInputOption { get; set; }
    }
}
