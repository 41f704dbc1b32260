// Stand-in for the Google Sheets API's BooleanCondition message (the Sheets client library is not served here).
using System.Collections.Generic;

namespace Google.Apis.Sheets.v4.Data
{
    public class BooleanCondition
    {
        public string Type { get; set; }

        public IList<ConditionValue> Values { get; set; }
    }
}
