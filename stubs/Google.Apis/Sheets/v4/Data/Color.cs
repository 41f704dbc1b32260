// Stand-in for the Google Sheets API's Color message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class Color
    {
        public float? Red { get; set; }

        public float? Green { get; set; }

        public float? Blue { get; set; }

        public float? Alpha { get; set; }
    }
}
