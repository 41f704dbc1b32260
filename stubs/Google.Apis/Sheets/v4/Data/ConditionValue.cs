// Stand-in for the Google Sheets API's ConditionValue message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class ConditionValue
    {
        public string UserEnteredValue { get; set; }
    }
}
