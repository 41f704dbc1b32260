/*
 * A rectangle of cells on a named sheet, with an inclusive Start and an exclusive Stop. Rows and
 * Columns are plain differences and are zero when either corner is null. SingleCell(2,5) spans
 * columns 2–3 and rows 5–6, and Contains uses the same half-open bounds.
 */
namespace UiPath.Semantic.Activities.Services.GoogleSheets.Models;

record CellRange (string Sheet = null)
{
    public string Sheet { get; set; } = Sheet;
    public CellAddress Start { get; set; }
    public CellAddress Stop { get; set; }
    public int Rows => Start?.Row == null || Stop?.Row == null ? 0 : (Stop.Row - Start.Row);
    public int Columns => Start?.Column == null || Stop?.Column == null ? 0 : (Stop.Column - Start.Column);
    public bool IsSingleRow => Start?.Row != null && Stop?.Row != null && (Stop.Row - Start.Row == 1);
    public bool IsSingleColumn => Start?.Column != null && Stop?.Column != null && (Stop.Column - Start.Column == 1);

    public bool Contains (int columnIdx, int rowIdx)
    {
        return Start.Column <= columnIdx && columnIdx < Stop.Column
            && Start.Row <= rowIdx && rowIdx < Stop.Row;
    }

    public static CellRange SingleCell (int col, int row, string sheetId) => new(sheetId)
    {
        Start = new (col, row),
        Stop = new (col + 1, row + 1)
    };
}
