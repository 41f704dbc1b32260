// Stand-in for the Google Sheets API's AddConditionalFormatRuleRequest message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class AddConditionalFormatRuleRequest
    {
        public ConditionalFormatRule Rule { get; set; }

        public int? Index { get; set; }
    }
}
