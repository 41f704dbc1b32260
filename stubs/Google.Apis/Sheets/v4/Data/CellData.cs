// Stand-in for the Google Sheets API's CellData message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class CellData
    {
        public string FormattedValue { get; set; }

        public ExtendedValue EffectiveValue { get; set; }

        public ExtendedValue UserEnteredValue { get; set; }

        public CellFormat EffectiveFormat { get; set; }
    }
}
