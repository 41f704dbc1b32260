// Stand-in for the Google Sheets API's NamedRange message (the Sheets client library is not served here).

namespace Google.Apis.Sheets.v4.Data
{
    public class NamedRange
    {
        public string Name { get; set; }

        public GridRange Range { get; set; }
    }
}
