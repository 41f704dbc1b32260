// Stand-in for the Google Sheets API's BandingProperties message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class BandingProperties
    {
        public Color HeaderColor { get; set; }

        public ColorStyle HeaderColorStyle { get; set; }

        public Color FirstBandColor { get; set; }

        public Color SecondBandColor { get; set; }

        public Color FooterColor { get; set; }
    }
}
