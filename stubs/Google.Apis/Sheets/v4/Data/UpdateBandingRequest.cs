// Stand-in for the Google Sheets API's UpdateBandingRequest message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class UpdateBandingRequest
    {
        public BandedRange BandedRange { get; set; }

        public string Fields { get; set; }
    }
}
