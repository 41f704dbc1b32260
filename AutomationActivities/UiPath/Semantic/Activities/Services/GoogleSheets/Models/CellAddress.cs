/*
 * Holds a column and row index; Offset clamps at zero, so (2,3).Offset(-5,1) is (0,4).
 */
namespace UiPath.Semantic.Activities.Services.GoogleSheets.Models;

record CellAddress (int Column, int Row)
{
    public CellAddress Offset (int columns, int rows) =>
        new(Math.Max(Column + columns, 0), Math.Max(Row + rows, 0));
}
