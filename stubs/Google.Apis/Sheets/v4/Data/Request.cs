// Stand-in for the Google Sheets API's Request message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class Request
    {
        public UpdateBandingRequest UpdateBanding { get; set; }

        public AddConditionalFormatRuleRequest AddConditionalFormatRule { get; set; }
    }
}
