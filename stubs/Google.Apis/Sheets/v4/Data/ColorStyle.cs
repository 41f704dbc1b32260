// Stand-in for the Google Sheets API's ColorStyle message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class ColorStyle
    {
        public Color RgbColor { get; set; }

        public string ThemeColor { get; set; }
    }
}
