namespace UiPath.Semantic.Activities.Services.GoogleSheets.Models;

/// <summary>
/// A step in detecting the whole table and the data, starting with the selection area
/// </summary>
class TableDetectionStepInfo
{
    /// <summary>
    /// Bounds follows CellRange: Start inclusive, Stop exclusive.
    /// </summary>
    public CellRange Bounds { get; set; }
    public bool IsDone { get; set; }
    public CellRange[] NextLocations { get; set; }
    public CellInfo[] RowCellTypes { get; set; }
}
