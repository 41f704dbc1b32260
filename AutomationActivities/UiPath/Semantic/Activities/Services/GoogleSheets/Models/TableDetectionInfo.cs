/*
 * Pairs detected bounds with a read-only list of CellInfo rows, created with capacity for one.
 */
using System.Runtime.CompilerServices;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Models;

class TableDetectionInfo
{
    public CellRange Bounds { get; set; }
    public IList<CellInfo[]> CellTypes { get; }
    = new List<CellInfo[]>(capacity: 1);
}
